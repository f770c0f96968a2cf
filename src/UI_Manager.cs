/*
 * Groups the three panels that GameManager's Start initializes and its methods drive.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour
{
    public UI_Toolbar tool;
    public UI_Menu menu;
    public UI_Joint joint;
}
