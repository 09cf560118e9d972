/*
 * Draws a draggable IMGUI window that shows the latest values of Detail_Training_MT.List_Graph as
 * a white line on black. It is active only when Menu_Connexion_MT_Career.statut_watts_graph is
 * true. A toggle then shows or hides the window, and DrawGraph issues GL quads and lines during
 * Repaint events only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Graph_Watts_Training_MT : MonoBehaviour
{
    private Material mat;

    private bool showWindow0 = false;

    /// <summary>
    /// Centred horizontally, 150 px above the bottom edge; the screen size is read once, when the
    /// field is initialised.
    /// </summary>
    private Rect windowRect = new Rect((Screen.width - 600) / 2, Screen.height - 150, 600, 128); // Position et taille initiales

    private List<float> drawValues = new List<float>();

    private void Start()
    {
        mat = new Material(Shader.Find("Hidden/Internal-Colored"));

        if (Menu_Connexion_MT_Career.statut_watts_graph == true)
        {
            showWindow0 = true;
        }

        
    } 

    void OnGUI()
    {
        if (Menu_Connexion_MT_Career.statut_watts_graph == true)
        {
            showWindow0 = GUI.Toggle(new Rect(30, Screen.height - (Screen.height * 25 / 100), 100, 20), showWindow0, "Watts Graph");

            if (showWindow0)
            {
        
                    // Points at the same list, not a copy, so new values appear on the next
                    // repaint.
                    drawValues = Detail_Training_MT.List_Graph;
                    windowRect = GUI.Window(0, windowRect, DrawGraph, "");
        
            }
        }
    }

    private void DrawGraph(int windowID)
    {
        // Déplacement de la fenêtre dans l'écran du jeu
        GUI.DragWindow(new Rect(0, 0, 2000, 3500)); // Zone de drag sur toute la fenêtre

        // GL drawing runs only on Repaint; other events handle dragging.
        if (Event.current.type == EventType.Repaint)
        {
            GL.PushMatrix();
            GL.Clear(true, false, Color.black);

            mat.SetPass(0);
            GL.Begin(GL.QUADS);
            GL.Color(Color.black); // Couleur du fond du graphe
            GL.Vertex3(4, 4, 0);
            GL.Vertex3(windowRect.width - 4, 4, 0);
            GL.Vertex3(windowRect.width - 4, windowRect.height - 4, 0);
            GL.Vertex3(4, windowRect.height - 4, 0);
            GL.End();

            GL.Begin(GL.LINES);
            GL.Color(Color.white);

            // Draws right to left from the newest value, each x step joining value i to value i-1,
            // so a 600 px window shows 593 segments and older values are not drawn.
            int i = drawValues.Count - 1;
            for (int x = (int)windowRect.width - 4; x > 3; x--)
            {
                float previousValue = 0;
                float currentValue = 0;
                // Once the list runs out (i at 0 or below), both points are 0, leaving a flat line
                // along the bottom.
                if (i > 0)
                {
                    currentValue = drawValues[i];
                    previousValue = drawValues[i - 1];
                }

                // Fixed scale of 150 px per 2000 units; a value of 400 sits 30 px above the bottom
                // edge.
                currentValue = currentValue * 150 / 2000;
                previousValue = previousValue * 150 / 2000;

                GL.Vertex3(x, windowRect.height - 4 - currentValue, 0);
                GL.Vertex3(x - 1, windowRect.height - 4 - previousValue, 0);
                i--;
            }

            GL.End();
            GL.PopMatrix();
        }
    }
}
