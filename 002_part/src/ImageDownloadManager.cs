using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class ImageDownloadManager : MonoBehaviour
{
    // Singleton pour accéder facilement au manager
    public static ImageDownloadManager Instance { get; private set; }

    /// <summary>
    /// The first instance wins. Any later duplicate destroys its whole GameObject, not just this
    /// component.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clearing Instance only when it is this object stops a destroyed duplicate from wiping the
    /// live singleton.
    /// </summary>
    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }




    /// <summary>
    /// Charge l'image depuis le disque ou, à défaut, la télécharge et la sauvegarde.
    /// </summary>
    /// <param name="nomFichierImage">Nom du fichier image, sans extension</param>
    /// <param name="cheminImage">Répertoire où sauvegarder l'image</param>
    /// <param name="onSuccess">Callback en cas de succès, retourne la Texture2D</param>
    /// <param name="onError">Callback en cas d'erreur, retourne le message d'erreur</param>
    public void DownloadImage(string nomFichierImage,string cheminImage, Action<Texture2D> onSuccess, Action<string> onError)
    
    {
        // A cached file is used only if it exists and decodes. An unreadable file falls through to
        // a fresh download, which overwrites it.
        string filePath = Path.Combine(cheminImage, nomFichierImage + ".png");
        // Vérifier si l'image existe déjà localement
        if (File.Exists(filePath))
        {
            Texture2D texture = LoadImageFromDisk(filePath);
            if (texture != null)
            {
                Debug.Log($"Image chargée depuis le disque : {filePath}");
                onSuccess?.Invoke(texture);
                return;
            }
            else
            {
                Debug.LogWarning($"Image locale corrompue ou invalide : {filePath}, tentative de téléchargement.");
            }
        }

        // Sinon, télécharger l'image
               StartCoroutine(DownloadImageCoroutine(nomFichierImage, cheminImage,onSuccess, onError));
    }


    /// <summary>
    /// Coroutine pour télécharger l'image.
    /// </summary>
    private IEnumerator DownloadImageCoroutine(string nomFichierImage, string cheminImage, Action<Texture2D> onSuccess, Action<string> onError)
    {
        // The filename is appended to the base URL without encoding, so it must already be valid
        // as a URL path segment.
        string url = Data_Obvatro.url_imgcareeer + nomFichierImage + ".png";
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            // Définir un timeout
            www.timeout = 10; // 10 secondes

            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success)
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(www);
                if (texture != null)
                {
                    // Encoder et sauvegarder en PNG
                    byte[] pngData = texture.EncodeToPNG();
                    string filePath = Path.Combine(cheminImage,nomFichierImage + ".png");

                    try
                    {
                        // Créer le répertoire si nécessaire
                        Directory.CreateDirectory(cheminImage);
                        File.WriteAllBytes(filePath, pngData);

                        Debug.Log($"Image téléchargée et sauvegardée : {filePath}");
                    }
                    catch (Exception e)
                    {
                        // If saving fails, an error is reported even though the texture
                        // downloaded, and onSuccess is never called.
                        onError?.Invoke($"Échec de la sauvegarde de l'image {filePath} : {e.Message}");
                        yield break;
                    }

                    onSuccess?.Invoke(texture);
                }
                else
                {
                    onError?.Invoke($"Échec de la récupération de la texture pour {url}");
                }
            }
            else
            {
                onError?.Invoke($"Échec du téléchargement de l'image pour {nomFichierImage} : {www.error}");
            }
        }
    }

    /// <summary>
    /// Charge une image depuis le disque et retourne une Texture2D.
    /// </summary>
    /// <param name="cheminFichierImage">Chemin complet du fichier image</param>
    /// <returns>Texture2D ou null si échec</returns>
    private Texture2D LoadImageFromDisk(string cheminFichierImage)
    {
        try
        {
            byte[] fileData = File.ReadAllBytes(cheminFichierImage);
            // The 2×2 size is a placeholder. LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(2, 2);
            if (texture.LoadImage(fileData)) // Remplace automatiquement la taille de la texture
            {
                return texture;
            }
            else
            {
                // Destroying the failed texture releases its native memory, which the garbage
                // collector does not free.
                Destroy(texture);
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Échec du chargement de l'image depuis le disque {cheminFichierImage} : {e.Message}");
            return null;
        }
    }



    /// <summary>
    /// This is a synchronous cache lookup that never downloads. Unlike LoadImageFromDisk, read
    /// exceptions are not caught here.
    /// </summary>
    public static Texture2D LoadImage(string nomFichierImage,string cheminImage)
    {
        string filePath = Path.Combine(cheminImage, nomFichierImage + ".png");
        if (File.Exists(filePath))
        {

            byte[] fileData = File.ReadAllBytes(filePath);
            Texture2D texture = new Texture2D(2, 2);
            if (texture.LoadImage(fileData))
            {
                return texture;
            }
            else
            {
                Debug.LogWarning($"Image corrompue ou invalide : {filePath}");
                Destroy(texture);
            }
        }
        return null;
    }
}
