/*
 * Cycles the sprite through SymbolArray on each NextSymbol call, and sets solved every frame when
 * the shown index equals correctSymbol.
 */
using UnityEngine;

public class Symbol : MonoBehaviour
{

    public int currentSymbol;

    public int correctSymbol;

    public bool solved;

    public Sprite[] SymbolArray = new Sprite[1];

    private void Start() {
        for (int i = 0; i < SymbolArray.Length; i++) 
        {
            if(i == currentSymbol)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = SymbolArray[i];
            }
        }
    }
    private void Update()
    {
        if(currentSymbol == correctSymbol)
        {
            solved = true;
        }
        else
        {
            solved = false;
        }
    }

    /// <summary>
    /// Advances with wraparound; with three sprites, index 2 goes back to 0, and the sprite at the
    /// new index is then shown.
    /// </summary>
    public void NextSymbol() {
        currentSymbol++;

        if(currentSymbol >= SymbolArray.Length)
        {
            currentSymbol = 0;
        }

        for (int i = 0; i < SymbolArray.Length; i++) 
        {
            if(i == currentSymbol)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = SymbolArray[i];
            }
        }

    }
}
