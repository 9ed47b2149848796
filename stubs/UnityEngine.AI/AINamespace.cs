// Plain stand-in for Unity's UnityEngine.AI namespace: the game only names it in a using, so the
// namespace is declared empty here.
namespace UnityEngine.AI
{
}
