using UnityEngine;
using System;


/// <summary>
/// Plays a sprite sequence on a UI Image by swapping its sprite to movieName followed by a frame
/// number. The swap happens each time at least speed seconds have passed. Callbacks report each
/// frame and the end of each pass. Play, Pause and Stop toggle playback, and Stop also rewinds.
/// </summary>
public class FrameAnimationPublic : MonoBehaviourExt
{
	public bool isLoop = false;
    /// <summary>
    /// Seconds per frame; leftover time is dropped on each step, so a frame never lasts less than
    /// this.
    /// </summary>
    public float speed = 0.05f;

    public Action<int> curFrameCallBack;
    public Action completeCallBack;

    public bool isPlay = true;

    private float fdeltaTime = 0f;
    private int curFrame = 0;

    public string movieName;
    /// <summary>
    /// The last frame number shown. Frames run from movieName + "0" to movieName + frameNum,
    /// inclusive.
    /// </summary>
    public int frameNum;

    UnityEngine.UI.Image image;

	// Use this for initialization
	void Start () 
    {
        Init();
        image = gameObject.GetComponent<UnityEngine.UI.Image>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // With an empty movieName nothing advances, so no callbacks fire.
        if (!isPlay || string.IsNullOrEmpty(movieName))
            return;
            
        fdeltaTime += Time.deltaTime;

        if (fdeltaTime > speed)
        {
            fdeltaTime = 0;
            if (curFrameCallBack != null)
            {
                curFrameCallBack(curFrame);
            }

            if (image != null)
            {
                SpriteManager.Instance.SetImage(image, movieName + curFrame, false);
            }

            // Runs after the last frame's sprite is set, so completeCallBack sees the final frame
            // already shown.
            if (curFrame >= frameNum)
            {
				Init();

                if (completeCallBack != null)
                {
                    completeCallBack();
                }

				if(!isLoop)
				{
					isPlay = false;
				}
            }
            else
            {
                curFrame++;
            }
        }
	}

    public void Play()
    {
        isPlay = true;
    }

    /// <summary>
    /// Unlike Pause, rewinds to frame 0 so the next Play starts over.
    /// </summary>
    public void Stop()
    {
        isPlay = false;
        Init();
    }

    public void Pause()
    {
        isPlay = false;
    }

    private void Init()
    {
        curFrame = 0;
        fdeltaTime = 0;
    }

}
