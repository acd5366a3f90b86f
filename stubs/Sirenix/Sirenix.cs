// Stand-in for Odin Inspector (Sirenix): SerializedMonoBehaviour is a plain MonoBehaviour here (no Odin serializer).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    // Placeholder: scripts say `using Sirenix.Serialization;` and use nothing from it.
    public static class SerializationPlaceholder { }
}
