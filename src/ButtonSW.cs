/*
 * On press, brings this button forward and enlarges it, pushes the other button back and shrinks
 * it, and shows only this button's label. Releasing changes nothing.
 */
using UnityEngine;


public class ButtonSW : MonoBehaviour {
  public UISprite MyButton;
  public UISprite SwButton;
  public UILabel MyButtonTxt;
  public UILabel SwButtonTxt;
  public GameObject MyLabel;
  public GameObject SwLabel;
  public Vector2 OnPix;
  public Vector2 OffPix;
  public void OnPress(bool pressed) {
    if (pressed) {
      // Both the other button's depths are set lower, at 3 and 4, than this button's 5 and 6, so
      // this button draws on top.
      MyButton.depth = 5;
      MyButtonTxt.depth = 6;
      MyButton.width = (int)this.OnPix.x;
      MyButton.height = (int)this.OnPix.y;
      MyLabel.SetActive(true);
      SwButton.depth = 3;
      SwButtonTxt.depth = 4;
      SwButton.width = (int)this.OffPix.x;
      SwButton.height = (int)this.OffPix.y;
      SwLabel.SetActive(false);
    }
  }
}
