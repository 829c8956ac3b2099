/*
 * Unity component holding one move marker's sprite and button; Start and Update are empty.
 */
using UnityEngine;

public class MoveZone : MonoBehaviour 
{
    public UISprite spMove;
    public UIButton btnMove;

    void Start()
    {

    }

    void Update()
    {

    }
}
