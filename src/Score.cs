/*
 * Shows a floating "+RobbersFactor!" label that rises, scales in and fades over two seconds. The
 * fade tweens the Color property by name, and Update copies it to the TextMesh.
 */
using UnityEngine;

public class Score : MonoBehaviour 
{
	private TextMesh text;

	public Color Color { get; set; }

	private void Start () 
	{
		text = GetComponent<TextMesh>();

		text.text = "+" + GameManager.Instance.RobbersFactor.ToString ("0") + "!";

		Color = text.color;

		transform.localPositionTo (1.0f, Vector3.up * 2.0f, true);
		transform.scaleFrom (0.7f, Vector3.zero, false);

		Go.to (this, 2.0f, new GoTweenConfig().colorProp("Color", new Color(Color.r, Color.g, Color.b, 0.0f), false));
	}
	
	private void Update () 
	{
		text.color = Color;
	}
}
