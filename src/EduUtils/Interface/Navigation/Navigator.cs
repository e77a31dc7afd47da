using UnityEngine;
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    /// <summary>
    /// Loads the game's scenes by name.
    /// </summary>
    public class Navigator
    {
        private static Navigator instance;

        /// <summary>
        /// The load under way; null when the last scene asked for could not be loaded.
        /// </summary>
        private AsyncOperation loading;

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
            }
            return instance;
        }

        /// <summary>
        /// True from LoadLevel until the scene has loaded.
        /// </summary>
        public bool isLoading => loading != null && !loading.isDone;

        /// <summary>
        /// Loads the scene of that name; a scene that is not in the build only logs an error.
        /// </summary>
        public void LoadLevel(string sceneName)
        {
            loading = SceneManager.LoadSceneAsync(sceneName);
        }
    }
}
