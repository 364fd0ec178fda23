// Stand-in for the engine (UnityEngine.SceneManagement): the namespace a script imports; nothing in
// it is called, so it holds no types.
namespace UnityEngine.SceneManagement
{
}
