/*
 * Maps one component to the animation controls by its object name. The play button's sprite
 * follows the animator's playing state each frame. A click pauses, plays, rewinds or opens the
 * speed menu.
 */
using UnityEngine;

public class ButtonCallAnimationManager : MonoBehaviour {

    AnimationManager manager;
    UISprite mySprite;


    void Start(){
        manager = AnimationManager.Instance;
        if (gameObject.name == "PlayBtn"){
            mySprite = gameObject.GetComponent<UISprite>();
        }
    }

    void Update(){
        if (gameObject.name == "PlayBtn"){
            // The null check covers the case where no animator is set; the button then shows play.
            if (manager.GetAnimator() != null && manager.GetAnimator().IsPlaying()){
                mySprite.spriteName = "IconPause";
            }else{
                mySprite.spriteName = "IconPlayUp";
            }
        }
    }
    
    void OnClick () {
        if (gameObject.name == "PlayBtn"){
            // Chooses pause or play from the sprite set in the last Update, so the click reverses
            // what the button currently shows.
            if(mySprite.spriteName == "IconPause"){
                manager.PauseBtn();
            }else{
                manager.PlayBtn();
            }
        }else if(gameObject.name == "BackBtn"){
            manager.RewindBtn();
        }else if(gameObject.name == "ClockBtn"){
            manager.ToggleVelocityMenu();
        }
	}
}
