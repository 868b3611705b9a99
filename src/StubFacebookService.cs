/*
 * Implements FacebookService with no behaviour, so callers can run without a Facebook connection.
 * Every action method returns at once. IsConnectionValid and GenericInited always report true, and
 * the name and generic post fields return fixed strings. None of the four events is ever raised
 * here, so handlers subscribed to them never run.
 */
using System;
using System.Collections.Generic;

public class StubFacebookService : FacebookService
{
	public event EventHandler FacebookLoginSuccess;
	public event EventHandler FacebookLoginFailed;
	public event EventHandler FacebookPostSuccess;
	public event EventHandler FacebookPostFailed;

	public void Init(List<string> userPermissions , List<string> publishPermissions) { }
	/// <summary>
	/// Always true, so callers take their connected path.
	/// </summary>
	public bool IsConnectionValid() { return true; }
	public void LogIn() { }
	public void LogOut() { }
	/// <summary>
	/// Returns a fixed display name, whatever LogIn or LogOut did.
	/// </summary>
	public string Name { get { return "Alex the Destroyer!"; } }

    public void GenericPostParams(string linkURL , string imageURL , string linkName , string caption ) { }
    public string GenericLinkURL { get { return "GenericLinkURL"; } }
    public string GenericImageURL { get { return "GenericImageURL"; } }
    public string GenericLinkName { get { return "GenericLinkName"; } }
    public string GenericCaption {get{return "GenericCaption";}}
    public bool GenericInited {get { return true;}}

    public void PostScore(int score) { }
    public void PostNewHighScore(int oldRecord, int newRecord) { }
    public void GenericWallPost(string message) { }
    public void GenericDialogPost(string message) { }
    public void PostMessage(string message) { }
    public void PostMessageWithLink(string message , string link , string linkName) { }
	public void PostMessageWithLinkAndImage(string message , string link , string linkName , string linkToImage, string caption) { }
	public void ShowFacebookDialog(string type , Dictionary<string , string> parameters) { }
}
