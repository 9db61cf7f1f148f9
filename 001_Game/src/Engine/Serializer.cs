/*
 * Declares a byte-order enum in Engine and a Buff effect interface with init and clear steps.
 */
using UnityEngine;                  // Vector3
using Engine;
using GlobalState;
using Buff;
using CameraManager;

namespace Engine
{
    public enum Endianness
    {
        LittleEndian,
        BigEndian
    }
}

namespace Buff
{
    internal interface IBuffEffect
    {
        void InitEffect(object param = null);
        void Clear();
    }
}
