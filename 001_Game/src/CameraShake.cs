/*
 * Shakes a transform in timed steps driven by the tick loop, then returns it to the point recorded
 * when the shake began. OnTick gates the steps by accumulated frame time, and ShakePos offsets the
 * position read fresh from the transform.
 */
using UnityEngine;
using Engine;

public class CameraShake:ITick
{
    private float total = 0;
    private float duration = 0.2f;
    private bool shake = false;
    private float shakeEnd = 0;
    private float shakePara = 0.08f;
    private float oon;
    private Vector3 shakeCenter;
    private ShakeType type;
    public Transform _tran;
    public void Shake(float duration = 0.03f, float para = 0.08f,float time = 0.4f,ShakeType type = ShakeType.Rand, bool resetPos = false)
    {
        if (shake) return;
        shake = true;
        this.duration = duration;
        this.shakePara = para;
        this.shakeEnd = Time.time + time;
        // This is how much the swing shrinks per step: para 0.08, time 0.4 and duration 0.03 give
        // 0.006.
        oon = (para / time) * duration;
        this.shakeCenter = new Vector3(_tran.position.x, _tran.position.y, _tran.position.z);
        this.type = type;
        this.resetPos = resetPos;
    }

    private bool resetPos = false;

    private void ShakePos(ref Vector3 pos)
    {
        if (shake && total == 0)
        {
            if (Time.time >= shakeEnd)
            {
                shake = false;
                duration = 0.2f;
                // When resetPos is false, x keeps its shaken value while y and z return to the
                // start point.
                if (resetPos)
                    pos = shakeCenter;
                else
                    pos = shakeCenter + new Vector3(-shakeCenter.x + pos.x,0f,0f);
            }
            else
            {
                // The sign flips every step. For X and Y only positive swings shrink by oon, so
                // 0.08 becomes -0.08, +0.074, -0.074, +0.068. Rand scales both axes by 0.5 to 1
                // without shrinking.
                shakePara = -shakePara;
                switch (type)
                {
                    case ShakeType.X:
                        shakePara = shakePara > 0 ? (shakePara -= oon) : shakePara;
                        pos.x += shakePara;
                        break;
                    case ShakeType.Y:
                        shakePara = shakePara > 0 ? (shakePara -= oon) : shakePara;
                        pos.y += shakePara;
                        break;
                    case ShakeType.Rand:
                        pos.x += shakePara * Random.Range(0.5f, 1);
                        pos.y += shakePara * Random.Range(0.5f, 1);
                        break;
                }
            }
        }
    }

    public void OnTick(float dt)
    {
        Vector3 pos = new Vector3(_tran.position.x, _tran.position.y, _tran.position.z);
        // total returns to 0 on the tick after it reaches duration, and that is the only tick on
        // which ShakePos moves anything.
        total = total < duration ? total += Time.deltaTime : 0;
        ShakePos(ref pos);
        _tran.position = pos;
    }
}
