// Stand-in for the NGUI classes the game uses: tweens record the direction they were played in,
// labels hold their text, sprites hold their anchors. Nothing is drawn or animated.
using System;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    // 1 after PlayForward, -1 after PlayReverse, 0 after ResetToBeginning.
    public int direction { get; private set; }
    public void PlayForward() => direction = 1;
    public void PlayReverse() => direction = -1;
    public void ResetToBeginning() => direction = 0;
}

public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }
public class TweenRotation : UITweener { }

public class UILabel : Behaviour
{
    public string text { get; set; } = "";
}

public class UI2DSprite : Behaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint topAnchor { get; } = new AnchorPoint();
    public AnchorPoint bottomAnchor { get; } = new AnchorPoint();
}
