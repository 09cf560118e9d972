/*
 * Coroutine that fetches a course XML named by its numeric id from serverUrl/parcours and writes
 * the raw bytes into parcoursPath under the same file name. A failed request or a failed write is
 * logged and ends the coroutine without throwing. Callers therefore only see whether the file
 * appears.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class CareerUtils
{
    public static IEnumerator DownloadRaceXML(int idParcours, string serverUrl, string parcoursPath)
    {
        string xmlUrl = $"{serverUrl}/parcours/{idParcours}.xml";
        string localPath = Path.Combine(parcoursPath, $"{idParcours}.xml");

        using (UnityWebRequest webRequest = UnityWebRequest.Get(xmlUrl))
        {
            // The request is abandoned after 10 seconds and then counts as a failure.
            webRequest.timeout = 10; // Timeout de 10 secondes
            yield return webRequest.SendWebRequest();

            // Network and HTTP errors end the coroutine here and leave any existing local copy
            // untouched.
            if (webRequest.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Échec du téléchargement du fichier XML pour ID_PARCOURS={idParcours} : {webRequest.error}");
                yield break;
            }

            // The directory is created first so the write also succeeds on first run. An existing
            // directory is left as is.
            try
            {
                // Crée le répertoire s’il n’existe pas
                Directory.CreateDirectory(parcoursPath);
                // Sauvegarde le fichier XML localement
                File.WriteAllBytes(localPath, webRequest.downloadHandler.data);
                Debug.Log($"Fichier XML téléchargé et sauvegardé : {localPath}");
            }
            catch (System.Exception e)
            {
                Debug.LogError($"Échec de la sauvegarde du fichier XML {localPath} : {e.Message}");
                yield break;
            }
        }
    }
}
