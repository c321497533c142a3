// Stand-in for UnityEngine.SceneManagement: six files import the namespace and use nothing from it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
