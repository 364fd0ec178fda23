/*
 * Sets digit materials on renderers and forwards digit input to the selected NumberDisplay,
 * checking the exercise answer after each accepted digit.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharManager : MonoBehaviour {

    public List<Material> numberMaterials = new List<Material>();
    public ExercicioNumeros exerc;
    public Material empty;
    public NumberDisplay selectedDisplay;
    public Transform highlight;
    public bool locked;

    /// <summary>
    /// Only the last digit of the absolute value is used, so -27 becomes 7; if no material exists
    /// for that digit, the renderer is left unchanged.
    /// </summary>
    public void SetNumber(Renderer target, int number){
        if(number < 0)
            number = -number;
        if(number > 9)
            number %= 10;

        if(numberMaterials.Count <= number)
            return;

        target.material = numberMaterials[number];
    }

    public void Reset(Renderer target){
        if(empty != null)
            target.material = empty;
    }

    public void Select(NumberDisplay display){
        selectedDisplay = display;
        if(highlight != null)
            highlight.position = display.transform.position;
    }

    public void Next(){
        if(selectedDisplay != null){
            selectedDisplay.SelectNext(); 
        }
    }

    public void SetDigit(int n){
        if(locked)
            return;
        if(selectedDisplay != null){
            selectedDisplay.SetDigit(n);   
        }
        if(exerc != null){
            exerc.CheckAnswer();
        }
    }

    /// <summary>
    /// int.Parse throws on text that is not an integer.
    /// </summary>
    public void SetDigit(string n){
        SetDigit(int.Parse(n));
    }
}
