using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using System;

/// <summary>
/// Selection card for one career course. It shows an image and a title and raises OnCarteClicked
/// with the course ID when the Button calls OnCarteClique.
/// </summary>
public class CarteParcoursUI : MonoBehaviour
{
    public Image imageIllustration;         // L'image du parcours
    public TextMeshProUGUI texteTitre;        // Le titre du parcours
    public Sprite spriteImageParDefaut;       // Image par défaut à utiliser si le fichier n'est pas trouvé

    private string id;                              // L’ID du parcours
    public event Action<string> OnCarteClicked;      // Événement

    // Dossier fixe pour les images
    private string cheminImage;

    private void Awake()
    {
        // Built from Application.dataPath, so this points inside the project folder in the editor
        // and beside the data folder in a player build.
        cheminImage = Application.dataPath + "/Data/Career/Img/";
        if (!Directory.Exists(cheminImage))
        {
            Directory.CreateDirectory(cheminImage);
        }
    }

    /// <summary>
    /// Initialise la carte avec une illustration, un titre et un identifiant.
    /// </summary>
    /// <param name="nomFichierImage">Nom du fichier image (stocké dans le dossier img)</param>
    /// <param name="titre">Titre du parcours</param>
    /// <param name="id">ID du parcours</param>
    public void Initialiser(string nomFichierImage, string titre, string num_Course, string id)
    {
        texteTitre.text = titre;
        this.id = id;

        // Vérifier si le fichier image existe
        if (File.Exists(nomFichierImage))
        {
            // Charger l'image à partir du fichier
            byte[] fileData = File.ReadAllBytes(nomFichierImage);
            // The 2x2 size is only a placeholder; LoadImage resizes the texture to the decoded
            // image. If decoding fails, the sprite shows that small placeholder.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(fileData);

            // Créer un sprite à partir de la texture
            Rect rect = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite spriteTrouve = Sprite.Create(texture, rect, pivot);

            // Appliquer le sprite à l'image
            imageIllustration.sprite = spriteTrouve;

            return;
        }
        else
        {
            // Si l'image n'est pas trouvée, utilisation de l'image par défaut
            imageIllustration.sprite = spriteImageParDefaut;
            // The default sprite is set before the download starts. The callback below uses it as
            // a marker that nothing else has replaced the image meanwhile.
            Debug.LogWarning($"Image non trouvée pour le parcours {titre} ({nomFichierImage}), utilisation de l'image par défaut.");
            // Enregistrer l'image téléchargée dans le dossier img
            ImageDownloadManager.Instance.DownloadImage(
               num_Course,
               cheminImage,
               (texture) =>
               {
                   // The callback can arrive after the card is destroyed or reinitialised. It only
                   // replaces the image if it is still the default.
                   if (imageIllustration != null && imageIllustration.sprite == spriteImageParDefaut)
                   {
                       // Créer un sprite à partir de la texture
                       Rect rect = new Rect(0, 0, texture.width, texture.height);
                       Vector2 pivot = new Vector2(0.5f, 0.5f);
                       Sprite spriteTrouve = Sprite.Create(texture, rect, pivot);
                       imageIllustration.sprite = spriteTrouve;
                       Debug.Log("Image mise à jour dans l'UI pour " + nomFichierImage);
                   }

               },
               (error) =>
               {
                   Debug.LogWarning(error);
               }
           );
        }
    }

    // Cette méthode est appelée par le Button via l'Inspecteur
    public void OnCarteClique()
    {
        Debug.Log("Parcours career sélectionné : " + id);
        OnCarteClicked?.Invoke(id);
    }
}
