/*
 * Sends a locally stored activity file to Strava. Chargement_Token posts the login to the server,
 * takes the token from the reply and finds the file's metadata record by file and race name. It
 * then calls Upload_file and waits frame by frame for its callback. Upload_file posts the file as
 * multipart form data with Bearer authorization and reports success or failure through a callback.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Net.Http;
using System.IO;
using System;
using System.Linq;

public class Strava_class : MonoBehaviour
{
    /// <summary>
    /// onIntermediateResult receives 1 on a successful upload and 0 on request, lookup or upload
    /// failure.
    /// </summary>
    public IEnumerator Chargement_Token(string nomfichier, string nameparcours, Action<int> onIntermediateResult)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", Compte.login);

        using (UnityWebRequest www = UnityWebRequest.Post(Data_Obvatro.Serveur + "Chargement_Token.php", form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Chargement_Token. Error");
                onIntermediateResult?.Invoke(0);
            }
            else
            {
                Debug.Log("Chargement_Token complete!");
                // An empty reply ends the coroutine without invoking onIntermediateResult.
                if (!string.IsNullOrEmpty(www.downloadHandler.text))
                {
                    // The token is the second tab-separated field: a reply "a\tb" yields "b"; a
                    // reply with no tab makes the index throw.
                    string arg = www.downloadHandler.text.Split('\t')[1];
                    Debug.Log("Token reçu");
                    var metaData = Data_Connectors.Read_Data_Connectors()
                   .FirstOrDefault(x => x.NAME_FICHIER == nomfichier && x.NAME_RACE == nameparcours);

                    // Metadata must match both the file name and the race name.
                    if (metaData == null)
                    {
                        Debug.LogError("Données non trouvées dans le fichier XML pour le renvoi.");
                        onIntermediateResult?.Invoke(0);
                        yield break;
                    }
                    bool uploadStatus = false;
                    bool uploadDone = false;
                    // Upload_file is async void and returns at its first await, so completion is
                    // known only through the callback.
                    Upload_file(arg, metaData, (success) =>
                    {
                        uploadStatus = success;
                        uploadDone = true;
                        onIntermediateResult?.Invoke(success ? 1 : 0);
                    });

                    // Keeps the coroutine, and its web request, alive until the upload callback
                    // has run.
                    while (!uploadDone)
                    {
                        yield return null;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Success is judged by the reply containing an "id" key; file read errors, HttpRequestException
    /// and cancellation are reported as a failure through onComplete.
    /// </summary>
    public async void Upload_file(string Token, Serialize_Data_Connectors data, Action<bool> onComplete)
    {
        // The file is read from a Strava folder under Application.dataPath, built with backslash
        // separators.
        FileInfo fileInfo = new FileInfo(Application.dataPath + "\\Strava\\" + data.NAME_FICHIER);

        HttpClient httpclient = new HttpClient();
        httpclient.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);

        MultipartFormDataContent multiContent = new MultipartFormDataContent();
        try
        {
            multiContent.Add(new ByteArrayContent(File.ReadAllBytes(fileInfo.FullName)), "file", fileInfo.Name);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            Debug.Log($"Erreur lors de la lecture du fichier : {ex}");
            onComplete?.Invoke(false);
            return;
        }

        // Ajout d'autres paramètres dans l'URL (si la commande nécessite type de fichier / data_type)
        var url = $"{Data_Obvatro.StravaApi}uploads?name={data.ACTIVITY_NAME}&description={data.DESCRIPTION}&data_type={data.DATA_TYPE}&activity_type={data.ACTIVITY_TYPE}&commute={data.COMMUTE}";

        try
        {
            HttpResponseMessage result = await httpclient.PostAsync(url, multiContent);
            string resultContent = await result.Content.ReadAsStringAsync();
            Debug.Log(resultContent);
            // Any reply text containing an "id" key counts as success, whatever the HTTP status.
            if (resultContent.Contains("\"id\""))
            {
                Debug.Log("Message remis à Strava");
                onComplete?.Invoke(true);
            }
            else
            {
                Debug.Log("Message non remis à Strava");
                onComplete?.Invoke(false);
            }
        }
        catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException)
        {
            Debug.Log($"Erreur lors de l'envoi : {ex}");
            onComplete?.Invoke(false);
        }
    }
}
