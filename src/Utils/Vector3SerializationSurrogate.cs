/*
 * Lets .NET serialization save and load a UnityEngine.Vector3. It writes the x, y and z components
 * as named floats and rebuilds the struct from them. It is used only when registered with a
 * surrogate selector.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace DominoStars.Utils
{
    /// <summary>
    /// A helper class needed for saving and loading the game. 
    /// </summary>
    sealed class Vector3SerializationSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(System.Object obj,
                                          SerializationInfo info, StreamingContext context)
        {
            Vector3 transformLocalPosition = (Vector3)obj;
            info.AddValue("x", transformLocalPosition.x);
            info.AddValue("y", transformLocalPosition.y);
            info.AddValue("z", transformLocalPosition.z);
        }

        public System.Object SetObjectData(System.Object obj,
                                           SerializationInfo info, StreamingContext context,
                                           ISurrogateSelector selector)
        {
            // The boxed Vector3 is unboxed into a copy, filled, and returned boxed; changing the
            // copy alone would not reach the caller.
            Vector3 transformLocalPosition = (Vector3)obj;
            // Names must match those written in GetObjectData, and a missing one makes GetValue
            // throw.
            transformLocalPosition.x = (float)info.GetValue("x", typeof(float));
            transformLocalPosition.y = (float)info.GetValue("y", typeof(float));
            transformLocalPosition.z = (float)info.GetValue("z", typeof(float));
            obj = transformLocalPosition;
            return obj;
        }
    }
}
