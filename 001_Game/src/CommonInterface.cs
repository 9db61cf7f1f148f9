/*
 * Contracts for pool elements, keyed configs, Lua wrappers and tip elements with alpha control;
 * they declare signatures only, with no behaviour.
 */
using UnityEngine;

public interface IzPoolElement
{
    void InitData(object param = null);
    void InitForUse(object param = null);
    void Clear();
    void Destroy();
    void Recycle();
}

public interface ILockedPoolElement
{
    void Reset();
}

public interface IConfig<K>
{
    K GetKey();
}

public interface ILuaWrap
{
    void Register();
}

interface TipsElementInterface
{
    GameObject GetTarget();
    RectTransform GetTargetTrans();
    void SetAlpha(float value);
}
