// Stand-in for the rewarded-video service behind the game's VungleScript (global): no network; the video is always playable and every play finishes with success.
using System;

public class VungleScript
{
    private static VungleScript init;

    public static VungleScript Init
    {
        get
        {
            if (init == null)
            {
                init = new VungleScript();
            }
            return init;
        }
    }

    public event EventHandler<ADEventArgs> adPlayableEvent;
    public event EventHandler<ADEventArgs> onAdFinishedEvent;

    public bool Playable
    {
        get { return true; }
    }

    // Seconds the video has been ready to play: always past the callers' 30 s check.
    public float PlayableTime
    {
        get { return 60f; }
    }

    public void PlayAd()
    {
        if (onAdFinishedEvent != null)
        {
            onAdFinishedEvent(this, new ADEventArgs(true));
        }
    }
}

public class ADEventArgs : EventArgs
{
    public ADEventArgs(bool result)
    {
        Result = result;
    }

    public bool Result { get; private set; }
}
