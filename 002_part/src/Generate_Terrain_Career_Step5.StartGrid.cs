using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PathCreation;
using TMPro;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Image = UnityEngine.UI.Image;

public partial class Generate_Terrain_Career_Step5 : MonoBehaviour
{
   private void PlacementCyclistes()
   {
      Cyclistes.transform.position = new Vector3((float)Point_Bots[4].transform.position.x, (float)Point_Bots[4].transform.position.y, (float)Point_Bots[4].transform.position.z);
      Vector3 direction = Point_Bots[5].transform.position - Cyclistes.transform.position;
      Cyclistes.transform.rotation = Quaternion.LookRotation(direction);

      int positionpointarrivee = 10;
      Bot1.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z); Vector3 sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot1.transform.rotation = Quaternion.LookRotation(direction);

      Bot2.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot2.transform.position = Bot2.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot2.transform.rotation = Quaternion.LookRotation(direction);

      Bot3.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot3.transform.position = Bot3.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot3.transform.rotation = Quaternion.LookRotation(direction);

      Bot4.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot4.transform.position = Bot4.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot4.transform.rotation = Quaternion.LookRotation(direction);

      Bot5.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot5.transform.position = Bot5.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot5.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot6.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot6.transform.position = Bot6.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot6.transform.rotation = Quaternion.LookRotation(direction);

      Bot7.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot7.transform.position = Bot7.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot7.transform.rotation = Quaternion.LookRotation(direction);

      Bot8.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot8.transform.position = Bot8.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot8.transform.rotation = Quaternion.LookRotation(direction);

      Bot9.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot9.transform.position = Bot9.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot9.transform.rotation = Quaternion.LookRotation(direction);

      Bot10.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot10.transform.position = Bot10.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot10.transform.rotation = Quaternion.LookRotation(direction);

      Bot11.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot11.transform.position = Bot11.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot11.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot12.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot12.transform.position = Bot12.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot12.transform.rotation = Quaternion.LookRotation(direction);

      Bot13.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot13.transform.position = Bot13.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot13.transform.rotation = Quaternion.LookRotation(direction);

      Bot14.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot14.transform.position = Bot14.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot14.transform.rotation = Quaternion.LookRotation(direction);

      Bot15.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot15.transform.position = Bot15.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot15.transform.rotation = Quaternion.LookRotation(direction);

      Bot16.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot16.transform.position = Bot16.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot16.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot17.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot17.transform.position = Bot17.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot17.transform.rotation = Quaternion.LookRotation(direction);

      Bot18.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot18.transform.position = Bot18.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot18.transform.rotation = Quaternion.LookRotation(direction);

      Bot19.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot19.transform.position = Bot19.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot19.transform.rotation = Quaternion.LookRotation(direction);

      Bot20.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot20.transform.position = Bot20.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot20.transform.rotation = Quaternion.LookRotation(direction);

      Bot21.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot21.transform.position = Bot21.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot21.transform.rotation = Quaternion.LookRotation(direction);

      Bot22.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot22.transform.position = Bot22.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot22.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot23.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot23.transform.position = Bot23.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot23.transform.rotation = Quaternion.LookRotation(direction);

      Bot24.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot24.transform.position = Bot24.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot24.transform.rotation = Quaternion.LookRotation(direction);

      Bot25.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot25.transform.position = Bot25.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot25.transform.rotation = Quaternion.LookRotation(direction);

      Bot26.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot26.transform.position = Bot26.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot26.transform.rotation = Quaternion.LookRotation(direction);

      Bot27.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot27.transform.position = Bot27.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot27.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot28.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot28.transform.position = Bot28.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot28.transform.rotation = Quaternion.LookRotation(direction);

      Bot29.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot29.transform.position = Bot29.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot29.transform.rotation = Quaternion.LookRotation(direction);

      Bot30.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot30.transform.position = Bot30.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot30.transform.rotation = Quaternion.LookRotation(direction);

      Bot31.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot31.transform.position = Bot31.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot31.transform.rotation = Quaternion.LookRotation(direction);

      Bot32.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot32.transform.position = Bot32.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot32.transform.rotation = Quaternion.LookRotation(direction);

      Bot33.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot33.transform.position = Bot33.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot33.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot34.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot34.transform.position = Bot34.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot34.transform.rotation = Quaternion.LookRotation(direction);

      Bot35.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot35.transform.position = Bot35.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot35.transform.rotation = Quaternion.LookRotation(direction);

      Bot36.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot36.transform.position = Bot36.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot36.transform.rotation = Quaternion.LookRotation(direction);

      Bot37.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot37.transform.position = Bot37.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot37.transform.rotation = Quaternion.LookRotation(direction);

      Bot38.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot38.transform.position = Bot38.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot38.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot39.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot39.transform.position = Bot39.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot39.transform.rotation = Quaternion.LookRotation(direction);

      Bot40.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot40.transform.position = Bot40.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot40.transform.rotation = Quaternion.LookRotation(direction);

      Bot41.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot41.transform.position = Bot41.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot41.transform.rotation = Quaternion.LookRotation(direction);

      Bot42.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot42.transform.position = Bot42.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot42.transform.rotation = Quaternion.LookRotation(direction);

      Bot43.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot43.transform.position = Bot43.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot43.transform.rotation = Quaternion.LookRotation(direction);

      Bot44.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot44.transform.position = Bot44.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot44.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot45.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot45.transform.position = Bot45.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot45.transform.rotation = Quaternion.LookRotation(direction);

      Bot46.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot46.transform.position = Bot46.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot46.transform.rotation = Quaternion.LookRotation(direction);

      Bot47.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot47.transform.position = Bot47.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot47.transform.rotation = Quaternion.LookRotation(direction);

      Bot48.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot48.transform.position = Bot48.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot48.transform.rotation = Quaternion.LookRotation(direction);

      Bot49.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot49.transform.position = Bot49.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot49.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot50.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot50.transform.position = Bot50.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot50.transform.rotation = Quaternion.LookRotation(direction);

      Bot51.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot51.transform.position = Bot51.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot51.transform.rotation = Quaternion.LookRotation(direction);

      Bot52.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot52.transform.position = Bot52.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot52.transform.rotation = Quaternion.LookRotation(direction);

      Bot53.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot53.transform.position = Bot53.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot53.transform.rotation = Quaternion.LookRotation(direction);

      Bot54.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot54.transform.position = Bot54.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot54.transform.rotation = Quaternion.LookRotation(direction);

      Bot55.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot55.transform.position = Bot55.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot55.transform.rotation = Quaternion.LookRotation(direction);

      positionpointarrivee--;
      Bot56.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot56.transform.position = Bot56.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot56.transform.rotation = Quaternion.LookRotation(direction);

      Bot57.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot57.transform.position = Bot57.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot57.transform.rotation = Quaternion.LookRotation(direction);

      Bot58.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot58.transform.position = Bot58.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot58.transform.rotation = Quaternion.LookRotation(direction);

      Bot59.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot59.transform.position = Bot59.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot59.transform.rotation = Quaternion.LookRotation(direction);

      Bot60.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot60.transform.position = Bot60.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot60.transform.rotation = Quaternion.LookRotation(direction);

      Bot61.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot61.transform.position = Bot61.transform.position + Vector3.right * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot61.transform.rotation = Quaternion.LookRotation(direction);

      Bot62.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot62.transform.position = Bot62.transform.position + Vector3.left * 0.6f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot62.transform.rotation = Quaternion.LookRotation(direction);

      Bot63.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot63.transform.position = Bot63.transform.position + Vector3.right * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot63.transform.rotation = Quaternion.LookRotation(direction);

      Bot64.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot64.transform.position = Bot64.transform.position + Vector3.left * 1.2f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot64.transform.rotation = Quaternion.LookRotation(direction);

      Bot65.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot65.transform.position = Bot65.transform.position + Vector3.right * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot65.transform.rotation = Quaternion.LookRotation(direction);

      Bot66.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot66.transform.position = Bot66.transform.position + Vector3.left * 1.8f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot66.transform.rotation = Quaternion.LookRotation(direction);

      Bot67.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot67.transform.position = Bot67.transform.position;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot67.transform.rotation = Quaternion.LookRotation(direction);

      Bot68.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot68.transform.position = Bot68.transform.position + Vector3.left * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot68.transform.rotation = Quaternion.LookRotation(direction);

      Bot69.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot69.transform.position = Bot69.transform.position + Vector3.right * 0.9f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot69.transform.rotation = Quaternion.LookRotation(direction);

      Bot70.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot70.transform.position = Bot70.transform.position + Vector3.left * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot70.transform.rotation = Quaternion.LookRotation(direction);

      Bot71.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot71.transform.position = Bot71.transform.position + Vector3.right * 1.5f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot71.transform.rotation = Quaternion.LookRotation(direction);

      Bot72.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot72.transform.position = Bot72.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot72.transform.rotation = Quaternion.LookRotation(direction);

      Bot73.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot73.transform.position = Bot73.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot73.transform.rotation = Quaternion.LookRotation(direction);

      Bot74.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot74.transform.position = Bot74.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot74.transform.rotation = Quaternion.LookRotation(direction);

      Bot75.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot75.transform.position = Bot75.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot75.transform.rotation = Quaternion.LookRotation(direction);

      Bot76.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot76.transform.position = Bot76.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot76.transform.rotation = Quaternion.LookRotation(direction);

      Bot77.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot77.transform.position = Bot77.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot77.transform.rotation = Quaternion.LookRotation(direction);

      Bot78.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot78.transform.position = Bot78.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot78.transform.rotation = Quaternion.LookRotation(direction);

      Bot79.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot79.transform.position = Bot79.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot79.transform.rotation = Quaternion.LookRotation(direction);

      Bot80.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot80.transform.position = Bot80.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot80.transform.rotation = Quaternion.LookRotation(direction);

      Bot81.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot81.transform.position = Bot81.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot81.transform.rotation = Quaternion.LookRotation(direction);

      Bot82.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot82.transform.position = Bot82.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot82.transform.rotation = Quaternion.LookRotation(direction);

      Bot83.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot83.transform.position = Bot83.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot83.transform.rotation = Quaternion.LookRotation(direction);

      Bot84.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot84.transform.position = Bot84.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot84.transform.rotation = Quaternion.LookRotation(direction);

      Bot85.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot85.transform.position = Bot85.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot85.transform.rotation = Quaternion.LookRotation(direction);

      Bot86.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot86.transform.position = Bot86.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot86.transform.rotation = Quaternion.LookRotation(direction);

      Bot87.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot87.transform.position = Bot87.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot87.transform.rotation = Quaternion.LookRotation(direction);

      Bot88.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot88.transform.position = Bot88.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot88.transform.rotation = Quaternion.LookRotation(direction);

      Bot89.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot89.transform.position = Bot89.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot89.transform.rotation = Quaternion.LookRotation(direction);

      Bot90.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot90.transform.position = Bot90.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot90.transform.rotation = Quaternion.LookRotation(direction);

      Bot91.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot91.transform.position = Bot91.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot91.transform.rotation = Quaternion.LookRotation(direction);

      Bot92.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot92.transform.position = Bot92.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot92.transform.rotation = Quaternion.LookRotation(direction);

      Bot93.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot93.transform.position = Bot93.transform.position + Vector3.right * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot93.transform.rotation = Quaternion.LookRotation(direction);

      Bot94.transform.position = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      sourceposition = new Vector3((float)Point_Bots[positionpointarrivee].transform.position.x, (float)Point_Bots[positionpointarrivee].transform.position.y, (float)Point_Bots[positionpointarrivee].transform.position.z);
      Bot94.transform.position = Bot94.transform.position + Vector3.left * 0.4f;
      direction = Point_Bots[positionpointarrivee + 6].transform.position - sourceposition;
      Bot94.transform.rotation = Quaternion.LookRotation(direction);
   }
}
