using UnityEngine;


/// <summary>
/// Handles animation logic and UI.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    // Singleton
    private static AnimationManager instance;
    // Anim bar
    public GameObject animMenu;
    // slider that shows the progress of the current animation
    public GameObject slider;
    private LockCameraWhenDragged sliderThumb;
    private UILabel title;
    private UISlider velocitySlider;
    // animator script reference
    private AnimatorControl animator;
    // makes sure start isnt called twice
    private bool initialized = false;
    // used for the slider
    private bool shouldPlayAgain;

    /// <summary>
    /// AnimationManager.Instance is used to reference the AnimationManager
    /// </summary>
    /// <example>
    /// AnimationManager.Instance.PlayBtn();
    /// </example>
    public static AnimationManager Instance
    {
        // singleton pattern
        get
        {
            if (instance != null)
            {
                return instance;
            }

            // Falls back to a scene lookup by object name; returns null if no such object or
            // component exists, and retries on the next access.
            GameObject theObject = GameObject.Find("AnimationManager");
            if (theObject == null)
            {
                return instance;
            }

            AnimationManager component = theObject.GetComponent<AnimationManager>();
            if (component != null)
            {
                instance = component;
            }

            return instance;
        }
    }

    void Start()
    {
        // saftey catch. if something calls the manager before the start it gets initialized
        if (!initialized)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Can run from Start or earlier from a public call, so the initialized flag is set first to
    /// stop a second run.
    /// </summary>
    private void Initialize()
    {
        initialized = true;
        slider = ReferenceManager.GetReference("AnimSlider");
        slider.GetComponent<UISlider>().eventReceiver = this.gameObject;
        sliderThumb = ReferenceManager.GetReference("AnimSliderThumb").GetComponent<LockCameraWhenDragged>();
        velocitySlider = ReferenceManager.GetReference("VelocitySlider").GetComponent<UISlider>();
        velocitySlider.eventReceiver = this.gameObject;
        animMenu = ReferenceManager.GetReference("AnimationBar");
        // The bar starts hidden until ShowAnimationMenu is called.
        animMenu.SetActive(false);
    }

    void Update()
    {
        // While the user holds the thumb or the slider button, the slider must not be overwritten
        // with the animation time, or the drag would fight the playback position.
        if (sliderThumb.IsPressed() || slider.gameObject.GetComponent<SliderAnimationButton>().IsPressed()) return;
        // update the slider value to the animation time
        if (IsShowingAnimationBar() && animator != null)
        {
            // Normalised progress in 0..1; a total time of zero would give NaN or infinity here.
            slider.GetComponent<UISlider>().sliderValue = animator.GetCurrentAnimationTime() / animator.GetTotalAnimationTime();
        }
    }

    /// <summary>
    /// will show the animation menu and give it new references
    /// </summary>
    /// <param name="animated">the animator that owns this animation</param>
    public void ShowAnimationMenu(AnimatorControl animated)
    {
        if (!initialized)
        {
            Initialize();
        }
        animator = animated;
        animMenu.SetActive(true);
        // Maps the animator's speed back onto the velocity slider, inverting the mapping in
        // VelocitySliderValueChange (speed = value² * 3 + 0.25). For example, speed 1 gives v =
        // 0.25 and slider value 0.5. Speeds outside 0.25..3.25 leave the slider where it was.
        var v = (animated.GetAnimationVelocity() - 0.25f) / 3f;
        if (v>=0 && v<=1)
        {
            velocitySlider.sliderValue = (Mathf.Sqrt(v));
        }
        // The velocity slider always starts hidden when the bar opens; ToggleVelocityMenu shows
        // it.
        velocitySlider.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// it will also stop the animation and hide the velocity menu
    /// </summary>
    public void StopAndHideAnimationMenu()
    {
        if (animator != null)
        {
            animator.Stop();
        }
        // Closes the velocity slider through the toggle so it is hidden with the bar.
        if (velocitySlider.gameObject.activeInHierarchy) ToggleVelocityMenu();
        animMenu.SetActive(false);
    }

    /// <summary>
    /// will only hide the menu without stoping the animation
    /// </summary>
    public void HideAnimationMenu()
    {
        animMenu.SetActive(false);
    }

    public void PlayBtn()
    {
        // play button
        animator.Play();
    }

    public void PauseBtn()
    {
        // pause button
        animator.Pause();
    }

    public void RewindBtn()
    {
        // rewind button
        animator.RewindAnimation();
    }

    public void ToggleVelocityMenu()
    {
        if (velocitySlider.gameObject.activeInHierarchy)
        {
            velocitySlider.gameObject.SetActive(false);
        }
        else
        {
            velocitySlider.gameObject.SetActive(true);
        }
    }

    public void SliderValueChange()
    {
        // called when the anim slider is changed
        // checks if that change came from the user

        if (animator == null) return;
        if (sliderThumb.IsPressed() || slider.gameObject.GetComponent<SliderAnimationButton>().IsPressed())
        {
            if (animator.IsPlaying()) shouldPlayAgain = true;
            // Scrubbing seeks to the slider position and pauses, so the frame holds while
            // dragging. shouldPlayAgain records that playback should resume on release.
            animator.PlayAnimationAtNormalizedTime(slider.GetComponent<UISlider>().sliderValue);
            animator.Pause();
        }
    }

    public void VelocitySliderValueChange()
    {
        // called when the velocity slider is changed

        if (animator == null) return;
        if (animator.IsPlaying())
        {
            // Quadratic mapping gives finer control at low speeds: slider 0 gives 0.25x, 0.5 gives
            // 1x, and 1 gives 3.25x.
            animator.SetAnimationVelocity(velocitySlider.sliderValue * velocitySlider.sliderValue * 3f + 0.25f);
        }
        else
        {
            animator.SetAnimationVelocity(velocitySlider.sliderValue * velocitySlider.sliderValue * 3f + 0.25f);
            // Setting the speed while paused is followed by Pause so the change does not start
            // playback.
            animator.Pause();
        }
    }

    public void SliderReleased()
    {
        // called when the animation slider stops being held

        if (animator == null)
        {
            // if theres no animation
            shouldPlayAgain = false;
            return;
        }
        // Resumes only if playback was running when the scrub began, then clears the flag for the
        // next drag.
        if (shouldPlayAgain) animator.Play();
        shouldPlayAgain = false;
    }

    /// <summary>
    /// returns the visibility state of the menu
    /// </summary>
    /// <returns>visible</returns>
    public bool IsShowingAnimationBar()
    {
        if (!initialized)
        {
            Initialize();
        }
        return animMenu.activeInHierarchy;
    }

    public bool IsShowingVelocityBar()
    {
        return velocitySlider.gameObject.activeInHierarchy;
    }
    /// <summary>
    /// returns the animator that owns the menu
    /// </summary>
    public AnimatorControl GetAnimator()
    {
        return animator;
    }
}
