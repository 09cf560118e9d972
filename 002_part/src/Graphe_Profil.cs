using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Line graph drawn in a UI container, as the menus' route profile and workout chart are (the career
/// race's profile uses its positions, bars and circles): one circle per point and one bar joining
/// each point to the next. Positions run from the container's
/// bottom-left corner, x and y scaled by their maxima to its width and height. The objects made
/// are added to the caller's lists; the caller destroys them to clear the graph.
/// </summary>
public static class Graphe_Profil
{
    /// <summary>
    /// Route profile: altitude i is drawn at x = i.
    /// </summary>
    public static void Profil(RectTransform container, Sprite sprite, List<float> altitudes, List<GameObject> cercles, List<GameObject> liaisons)
    {
        Tracer(container, sprite, altitudes.Select((altitude, i) => new Vector2(i, altitude)).ToList(), altitudes.Count - 1, altitudes.Max(), cercles, liaisons);
    }

    public static void Tracer(RectTransform container, Sprite sprite, List<Vector2> points, float xMax, float yMax, List<GameObject> cercles, List<GameObject> liaisons)
    {
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 position = Position(container, points[i].x, xMax, points[i].y, yMax);
            cercles.Add(Cercle(container, sprite, position, 11f));
            if (i > 0)
            {
                liaisons.Add(Liaison(container, Position(container, points[i - 1].x, xMax, points[i - 1].y, yMax), position));
            }
        }
    }

    public static Vector2 Position(RectTransform container, float x, float xMax, float y, float yMax)
    {
        return new Vector2(xMax > 0 ? x / xMax * container.sizeDelta.x : 0f, yMax > 0 ? y / yMax * container.sizeDelta.y : 0f);
    }

    public static GameObject Cercle(RectTransform container, Sprite sprite, Vector2 position, float taille)
    {
        GameObject cercle = new GameObject("circle", typeof(Image));
        cercle.GetComponent<Image>().sprite = sprite;
        Placer(cercle, container, position, new Vector2(taille, taille), 0f);
        return cercle;
    }

    public static GameObject Liaison(RectTransform container, Vector2 a, Vector2 b)
    {
        GameObject liaison = new GameObject("dotConnection", typeof(Image));
        liaison.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        Vector2 ab = b - a;
        Placer(liaison, container, a + ab * 0.5f, new Vector2(ab.magnitude, 3f), Mathf.Atan2(ab.y, ab.x) * Mathf.Rad2Deg);
        return liaison;
    }

    private static void Placer(GameObject objet, RectTransform container, Vector2 position, Vector2 taille, float angle)
    {
        RectTransform rectTransform = objet.GetComponent<RectTransform>();
        rectTransform.SetParent(container, false);
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.zero;
        rectTransform.anchoredPosition = position;
        rectTransform.sizeDelta = taille;
        rectTransform.localEulerAngles = new Vector3(0f, 0f, angle);
    }
}
