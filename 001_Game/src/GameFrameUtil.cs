/*
 * The frame rate the game runs at.
 */
using UnityEngine;

public class GameFrameUtil
{
    private const int DEFAULT_FRAME_RATE = 30;

    public static void SetDefualtFrameRate()
    {
        Application.targetFrameRate = DEFAULT_FRAME_RATE;
    }
}
