/*
 * Lets .NET serialization save and load a UnityEngine.Quaternion. It writes the four components as
 * named float entries and rebuilds the struct from them. It takes effect only when registered
 * through a surrogate selector.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace DominoStars.Utils
{
    /// <summary>
    /// A helper class needed for saving and loading the game.
    /// </summary>
    sealed class QuaternionSerializationSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(System.Object obj,
                                          SerializationInfo info, StreamingContext context)
        {
            Quaternion transformLocalRotation = (UnityEngine.Quaternion)obj;
            // The names written here must match the names read in SetObjectData, or loading fails.
            info.AddValue("x", transformLocalRotation.x);
            info.AddValue("y", transformLocalRotation.y);
            info.AddValue("z", transformLocalRotation.z);
            info.AddValue("w", transformLocalRotation.w);
        }

        public System.Object SetObjectData(System.Object obj,
                                           SerializationInfo info, StreamingContext context,
                                           ISurrogateSelector selector)
        {
            // obj arrives as a boxed Quaternion. Since it is a struct, the fields are set on an
            // unboxed copy, and that copy is returned boxed as the deserialized value.
            Quaternion transformLocalRotation = (Quaternion)obj;
            // The cast to float works because each entry was stored as a float; a missing name
            // makes GetValue throw SerializationException.
            transformLocalRotation.x = (float)info.GetValue("x", typeof(float));
            transformLocalRotation.y = (float)info.GetValue("y", typeof(float));
            transformLocalRotation.z = (float)info.GetValue("z", typeof(float));
            transformLocalRotation.w = (float)info.GetValue("w", typeof(float));
            obj = transformLocalRotation;
            return obj;
        }
    }
}
