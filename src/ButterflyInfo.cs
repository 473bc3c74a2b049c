/*
 * Asset describing one butterfly kind: its type, title, required level, thumbnail and wing
 * materials.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Butterfly", menuName = "Butterfly")]
public class ButterflyInfo : ScriptableObject
{
    public ButterflyType type;
    public string title;
    public int levelRequired;
    public Sprite thumbnail;
    public Material wingFront;
    public Material wingBack;
}
