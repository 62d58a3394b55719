/*
 * Serializable data for one button: its sprite, name, cost and tower GameObject.
 */
using UnityEngine;

[System.Serializable]
public struct ButtonPreset
{
    public Sprite SpriteImage;
    public string Name;
    public int Cost;
    public GameObject Tower;
}
