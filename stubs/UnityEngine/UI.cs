// Stand-in for the UnityEngine.UI namespace (no Unity here): src imports it but uses none of its types.
namespace UnityEngine.UI
{
}
