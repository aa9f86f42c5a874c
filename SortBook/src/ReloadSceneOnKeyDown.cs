/*
 * While running, pressing reloadKey (R by default) reloads the active scene by build index in
 * Single mode, replacing every loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ReloadSceneOnKeyDown : MonoBehaviour
{
	public KeyCode reloadKey = KeyCode.R;

	void Update()
	{
		if (Input.GetKeyDown(reloadKey))
		{
            SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
		}
	}
}
