using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TMP_LinkHandler : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text tpmText;

    public void OnPointerClick(PointerEventData eventData)
    {
        // pressEventCamera keeps hit-testing correct for camera-space canvases.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(tpmText, eventData.position, eventData.pressEventCamera);

        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = tpmText.textInfo.linkInfo[linkIndex];
            // The link ID is the href value of the link tag, used as is.
            string url = linkInfo.GetLinkID(); // Récupération du texte après href=

            // 🔹 Ajouter https:// uniquement si l'URL ne commence pas déjà par http(s)
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                // Without a scheme the host would not be treated as a web address, so https is
                // assumed.
                url = "https://" + url;
            }

            Application.OpenURL(url);
        }
    }
}
