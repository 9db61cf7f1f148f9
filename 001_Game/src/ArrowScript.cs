/*
 * The newbie guide's pointer. UtilsForLua.SetArrow clears flag and hands over a target position
 * (circleVect) and whether the target is ringed (circleType) rather than pointed at. The next frame
 * the pointer takes the target up: it shows its Circle part or its Arrow part at circleVect, hides the
 * other, and sets flag again.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    public static bool flag = true;
    public static bool circleType;
    public static Vector3 circleVect;

    void Update()
    {
        if (flag)
            return;
        flag = true;
        foreach (Circle circle in GetComponentsInChildren<Circle>(true))
        {
            circle.gameObject.SetActive(circleType);
            circle.transform.position = circleVect;
        }
        foreach (Arrow arrow in GetComponentsInChildren<Arrow>(true))
        {
            arrow.gameObject.SetActive(!circleType);
            arrow.transform.position = circleVect;
        }
    }
}
