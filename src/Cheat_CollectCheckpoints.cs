/*
 * In cheat mode, gathers the active PointForWin checkpoints with the find-checkpoints tag each
 * time the object is enabled. Each button press then collects the next one, in the order
 * FindGameObjectsWithTag returned them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cheat_CollectCheckpoints : MonoBehaviour {

	GameObject[] AllCheckpoints;
	List<PointForWin> Checkpoints = new List<PointForWin>();
	int counter;
	// Use this for initialization
	void OnEnable ()
    {
		FindActiveCheckpoints();
	}
	void FindActiveCheckpoints ()
    { //если проверка активна
        if (PlayerPrefsHelper.GetInt("CheatMode", 0) == 1)
        {
            AllCheckpoints = new GameObject[GameObject.FindGameObjectsWithTag("Checkpoints_FindCheckPointsMode").Length];
		
			// Cleared and reset on every enable, so collection restarts from the first checkpoint
			// found.
			Checkpoints.Clear();
			counter = 0;

			AllCheckpoints = GameObject.FindGameObjectsWithTag("Checkpoints_FindCheckPointsMode");
			for (int i = 0; i < (AllCheckpoints.Length); i++)
            { //пробегаем по всем пропсам которые чекпоинты
				if (AllCheckpoints[i].activeSelf && AllCheckpoints[i].GetComponent<PointForWin>())
                {
					Checkpoints.Add(AllCheckpoints[i].GetComponent<PointForWin>());
				}
			}
		}
	}
	public void OnCollectChecpointClick ()
    { //вызывается по кнопке у игрока
		// Once counter reaches the list size, further clicks do nothing; counter advances only
		// after a collect succeeds.
		if (counter < Checkpoints.Count)
        {
			if (Checkpoints [counter] != null)
            {
				Checkpoints [counter].CollectCheckpoint ();
				counter++;
			}
		}
	}
}
