/*
 * Clicking this object loads the scene at build index 1.
 */
using UnityEngine;

public class LoadMainScene : MonoBehaviour 
{
  void Start () 
  {
  }

  public void OnClick()
  {
    Application.LoadLevel(1);
  }
}
