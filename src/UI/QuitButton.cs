/*
 * Button handlers that either quit the application or load the main menu scene by its path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Heist.UI
{
    public class QuitButton : MonoBehaviour
    {
        public void QuitGame()
        {
            Application.Quit();
        }

        public void MainMenu()
        {
            SceneManager.LoadScene("Scenes/MainMenu");
        }
    }
}
