using UnityEngine;
using TMPro;

public class TMP_LinkCursor : MonoBehaviour
{
    public TMP_Text tmpText; // Assigner le Text dans l'inspecteur
    private Texture2D handCursor; // Curseur personnalisé
    private RectTransform textRectTransform; // Zone du texte

    private void Start()
    {
        // Charger le curseur à partir du dossier Resources
        handCursor = Resources.Load<Texture2D>("CursorHand");

        if (handCursor == null)
        {
            Debug.LogError("Texture 'CursorHand' non trouvée dans Resources !");
            return;
        }

        // S'assurer que le curseur est bien visible
        Cursor.lockState = CursorLockMode.None;

        if (tmpText == null)
        {
            Debug.LogError("tmpText n'est pas assigné dans l'inspecteur !");
            return;
        }

        textRectTransform = tmpText.GetComponent<RectTransform>();

        if (textRectTransform == null)
        {
            Debug.LogError("RectTransform non trouvé sur tmpText !");
            return;
        }

        // Vérifier si le texte est bien reconnu
        for (int i = 0; i < tmpText.textInfo.linkCount; i++)
        {
            TMP_LinkInfo linkInfo = tmpText.textInfo.linkInfo[i];
            Debug.Log("Lien trouvé : " + linkInfo.GetLinkID() + " | Texte : " + linkInfo.GetLinkText());
        }

        // Vérifier si Unity détecte des liens
        if (tmpText.textInfo.linkCount == 0)
        {
            Debug.LogWarning("Aucun lien détecté dans le texte ! Vérifie la syntaxe.");
        }
    }

    /// <summary>
    /// Depends on Start having set textRectTransform; if Start returned early, this runs on a null
    /// reference.
    /// </summary>
    private void Update()
    {
        Vector2 mousePosition = Input.mousePosition;
        // A null camera suits a Screen Space Overlay canvas; the result is the link index, or -1
        // when the pointer is off every link.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(tmpText, mousePosition, null);

        // Vérifier si la souris est dans la zone du texte
        Vector3[] textCorners = new Vector3[4];
        textRectTransform.GetWorldCorners(textCorners);

        Vector2 bottomLeft = textCorners[0];
        Vector2 topRight = textCorners[2];

        if (linkIndex != -1)
        {
            Cursor.SetCursor(handCursor, Vector2.zero, CursorMode.Auto);
            Debug.Log("Lien détecté : Index " + linkIndex);
        }
        else
        {
            // A null texture restores the system cursor whenever no link is hovered.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
