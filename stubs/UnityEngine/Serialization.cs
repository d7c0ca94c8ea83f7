// Stand-in for the Unity engine namespace UnityEngine.Serialization: nothing in it is used, only its using.
namespace UnityEngine.Serialization
{
}
