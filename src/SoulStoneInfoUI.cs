/*
 * Holds inspector references to a soul stone's icon, name, grade and price; its only method,
 * Start, is empty.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoulStoneInfoUI : MonoBehaviour
{
    [SerializeField]
    private UISprite iconS;
    [SerializeField]
    private UILabel nameL;
    [SerializeField]
    private UILabel gradeL;
    [SerializeField]
    private UILabel priceL;


    // Use this for initialization
    private void Start()
    {
    }
}
