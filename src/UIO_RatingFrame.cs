/*
 * Shows a frame sprite stretched to a given width with three evenly spaced stars, where the first
 * _rating stars show frame 1. When transitions are on, the stars start at zero scale and Update
 * grows them one after another, playing a sound for each earned star. When the last star reaches
 * full size, Update calls the optional callback with 0.
 */
using UnityEngine;

public class UIO_RatingFrame : MGBaseObject
{
#region VAR
    private float _timer;
    /// <summary>
    /// Star i starts growing at 0.5 + 0.15 * i seconds and takes 0.1 seconds. The third star starts
    /// at 0.8 seconds and reaches full size at 0.9.
    /// </summary>
    private float _animStartDelay = 0.5f;
    private float _animPhaseDelay = 0.15f;
    private float _animDuration = 0.1f;

    private bool _playSfx;
    private bool _animationFinished;

    private int _rating;
    #endregion VAR

    #region AUXILIARY
    private MGBaseObject _ratingFrame;
    private MGBaseObject[] _ratingStars;
    #endregion AUXILIARY

    #region PROPERTIES
    private System.Action<int> _callback;
    #endregion PROPERTIES

    #region ACCESS
    /// <summary>
    /// Width and height come from the frame sprite, so they are usable only after InitRatingFrame
    /// has created it.
    /// </summary>
    public override float w
    {
        get
        {
            return _ratingFrame.w;
        }
        set
        {
            _ratingFrame.w = value;
        }
    }
    public override float h
    {
        get
        {
            return _ratingFrame.h;
        }
        set
        {
            _ratingFrame.h = value;
        }
    }
    #endregion ACCESS

    #region INIT
    public void InitRatingFrame(float inWidth, int inRating, Color inColor, bool playSound = false, System.Action<int> endStarsCallback = null)
    {
        _playSfx = playSound;
        _rating = inRating;
        _callback = endStarsCallback;

        _ratingFrame = _uiScreen.createSpriteNamed("gBriefingRating");
        _ratingFrame.transform.parent = transform;
        // Scales the frame on x alone so its width becomes inWidth.
        _ratingFrame.transform.localScale = new Vector3(inWidth / _ratingFrame.w, 1, 1);
        _ratingFrame.LPZ();
        MGMeshUtil.setMeshColorOnGameObject(_ratingFrame.gameObject, inColor);

        _ratingStars = new MGBaseObject[3];
        for(int a = 0; a < 3; a++)
        {
            _ratingStars[a] = _uiScreen.createSpriteNamed("gRatingStarLarge");

            if(_rating > a)
            {
                _ratingStars[a].setCurrentFrame(1);
            }

            _ratingStars[a].transform.parent = transform;
            _ratingStars[a].LPZ();

            // Star centres fall at 1/6, 3/6 and 5/6 of the frame width: a frame 300 wide with its
            // left border at -150 puts them at -100, 0 and 100.
            _ratingStars[a].x = _ratingFrame.borderLeft + (a * 2 + 1) * _ratingFrame.w/6.0f;
            _ratingStars[a].y = 0;

            if(inRating > a)
            {
                _ratingStars[a].setCurrentFrame(1);
            }

            if(UI_Transition_Item._triggerTransitions)
                _ratingStars[a].transform.localScale = Vector3.zero;
        }

        // With transitions off the stars stay at full size, so the animation is over at once and
        // the end callback runs now.
        if(!UI_Transition_Item._triggerTransitions)
        {
            _animationFinished = true;
            if(_callback != null)
            {
                _callback(0);
            }
        }
    }
	#endregion INIT
	#region LOOP
	public override void Update()
    {
        base.Update();

        if(_animationFinished)
        {
            return;
        }

        _timer += MGTime.deltaTime;

        for(int i =0; i < _ratingStars.Length; i++)
        {
            if(_timer > _animPhaseDelay * i + _animStartDelay)
            {
                // Stars that were not shrunk at init are already at scale 1 and are skipped; init
                // has then already ended the animation and run the callback.
                if(_ratingStars[i].transform.localScale.x < 1.0f)
                {
                    // Scale grows linearly from 0 at the star's start time, then is clamped to 1
                    // once it overshoots.
                    _ratingStars[i].transform.localScale = Vector3.one * ((_timer - (_animPhaseDelay * i + _animStartDelay)) / _animDuration);
                    if(_ratingStars[i].transform.localScale.x > 1.0f)
                    {
                        _ratingStars[i].transform.localScale = Vector3.one;

                        // The sound plays only for stars the rating earned.
                        if(_playSfx && _rating > i)
                        {
                            MGSoundManager.instance.playSoundObj(OTTTDAssets.sfx.sfx_rankStars);
                        }

                        // The animation counts as finished only when the last star reaches full
                        // size.
                        if(i == _ratingStars.Length - 1)
                        {
                            if( _callback != null)
                            {
                                _callback(0);
                            }
                            _animationFinished = true;
                        }
                    }
                }
            }
        }
	}
	#endregion LOOP
}
