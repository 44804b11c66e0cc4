/*
 * Lets any code switch scenes by name through the static SceneInstance, which Awake sets; the
 * stage panel uses it to open the race.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeManager : MonoBehaviour
{
    public static SceneChangeManager SceneInstance;

    void Awake()
    {
        SceneInstance = GetComponent<SceneChangeManager>();
    }

    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
