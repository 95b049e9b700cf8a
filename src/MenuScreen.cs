/* This script controls each individual screen of the menu and manages
 * the controls on each screen. 
 */

using UnityEngine;
using System.Collections.Generic;

public class MenuScreen : MonoBehaviour {
    private Menu Menu; // a cached reference to the menu parent
    public bool Active; // whether this screen is active

    [HideInInspector]
    public List<MenuControl> Controls; // the menu controls on this screen

    /// <summary>
    /// Requires a Menu on the parent. Controls are gathered once here, so controls added later are
    /// never drawn or shown.
    /// </summary>
    private void Awake() {
        // get the menu componet of the parent
        Menu = transform.parent.GetComponent<Menu>();

        // create a list of menu controls
        Controls = new List<MenuControl>(GetComponentsInChildren<MenuControl>());
    }
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    private void OnGUI() {
        if (!Active) {
            return;
        }

        // save up the original color
        Color c = GUI.color;
        // Every control on this screen is tinted with the accent colour. The original colour is
        // restored afterwards so later GUI drawing is not tinted.
        GUI.color = Menu.Accent;

        // go through each menu item
        foreach (MenuControl control in Controls) {
            // Disabled controls are skipped when drawing but still receive Show and Hide.
            if (control.enabled) {
                // set position style
                Menu.SetMatrix(control.Alignment);

                // draw the menu item
                control.Draw();
            }
        }

        // restore original color
        GUI.color = c;
    }

    public void Show() {
        Active = true;
        foreach (MenuControl control in Controls) {
            control.Show();
        }
    }
    public void Hide() {
        Active = false;
        foreach (MenuControl control in Controls) {
            control.Hide();
        }
    }
}
