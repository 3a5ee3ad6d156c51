using System;
using UnityEngine;


[ExecuteInEditMode]
public class WombatLabel : WombatElement
{
	public int maxBounds;
	private TextMesh textMesh;
	
	[Multiline]
	public string initialText;
	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	void Awake()
	{
		this.Setup ();
	}
	
	void OnDrawGizmos()
	{
	}
	public void Setup()
	{
		base.Setup ();
		
		this.textMesh = this.GetComponent<TextMesh>();
		if(initialText != string.Empty && initialText != null)
			SetText(initialText);

	}
	
	public void Init()
	{
		base.Init ();
	}
	
	public override Bounds GetBounds ()
	{
		bounds = textMesh.renderer.bounds;
		return bounds;
	}
	
	private string ResolveTextSize(string input, int lineLength) {
	    
	    if (lineLength == 0 || input == null)
	        return input;
	 
	    // Split our longString into words
	    string[] words = input.Split(" "[0]);
        
	    // Prepare our result and working strings
	    string result = string.Empty;
	    string currentLine = string.Empty;
        
	    // For each of our words:
	    foreach (string word in words) {
	 
	        // Check the length
	        string tempString = currentLine + " " + word;
	 
	        if (tempString.Length > lineLength) {
	            // If it's longer than our maximum line length,
	            // then we need to drop our current line and put
	            // this word on a new line
	 
	            result += currentLine + "\n";
	            currentLine = word;
	 
	        } else {
	            // If it's shorter, then we want to append it to
	            // our currentLine and check the next word
	 
	            currentLine = tempString;
	        }
	 
	    }
	 
	    // Finish off our temporary building string
	    result += currentLine;
	    return result.Substring(1, result.Length - 1);
	}
	
	public void SetText(float n, bool signed = false)
	{
		if(!signed)
			SetText (n.ToString ());
		else
		{
			SetText (n>0 ? "+"+n.ToString () : n.ToString ());
		}
	}
	
	public void SetText(int n)
	{
		SetText (n.ToString ());
	}
	
	public void SetText(string text)
	{
		text = ResolveTextSize (text, maxBounds);
		if(this.textMesh != null)
		{
			this.textMesh.text = text;
		}
	}
	
	public void SetColor(Color color)
	{
		this.textMesh.renderer.material.color = color;
	}
}
