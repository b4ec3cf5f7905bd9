// Stand-in for ex2D's exSpriteFont sprite-font component: it only holds the text that it shows.
using UnityEngine;

public class exSpriteFont : MonoBehaviour
{
	public string text;
}
