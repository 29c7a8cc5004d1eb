/*
 * Shows HeistButton only while the player's intel reaches IntelRequired, checking every frame, and
 * loads SceneToLoad on request after the same check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Heist;

public class LoadNextScene : MonoBehaviour {

	public string SceneToLoad;
	private GameObject nextSceneButton;
	public int IntelRequired = 5;

	void Start ()
	{
		// Looked up once by name; GameObject.Find returns only active objects, so the button must
		// be active when the scene starts.
		nextSceneButton = GameObject.Find("HeistButton");
		
	}
	void Update() 
	{
		if (nextSceneButton == null)
		{
			Debug.Log("Could not find button object");
			return;
		}
		else
		{
			if(Manager<PlayerResources>.Instance.GetIntel() >= IntelRequired)
			{
				nextSceneButton.SetActive(true);
			}
			else
			{
				nextSceneButton.SetActive(false);
			}
		}
	}

	public void LoadScene()
	{
		if(string.IsNullOrEmpty(SceneToLoad))
		{
			return;
		}
		if(Manager<PlayerResources>.Instance.GetIntel() >= IntelRequired)
		{
			SceneManager.LoadScene(SceneToLoad);
		}
	}
}
