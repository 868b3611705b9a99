using System;
using System.Collections.Generic;

/// <summary>
/// Social posting service. Only the post and score methods say they need a logged-in session.
/// </summary>
public interface FacebookService
{
	event EventHandler FacebookLoginSuccess;
	event EventHandler FacebookLoginFailed;
	event EventHandler FacebookPostSuccess;
	event EventHandler FacebookPostFailed;

	//Login & Character attributes 
	void Init(List<string> userPermissions , List<string> publishPermissions);
	bool IsConnectionValid();
	void LogIn();   //Log Into the FaceBook Service 
	void LogOut();
	string Name {get;}
	void GenericPostParams(string linkURL , string imageURL , string linkName , string caption );
	string GenericLinkURL {get;}
	string GenericImageURL {get;}
	string GenericLinkName {get;}
	string GenericCaption { get; }
	/// <summary>
	/// Reports whether the generic post values have been set through GenericPostParams.
	/// </summary>
	bool GenericInited { get; }

	/// <summary>
	/// A post requests will only work while logged in 
	/// </summary>
	void PostScore( int score );
	void PostNewHighScore(int oldRecord, int newRecord);

	/// <summary>
	/// A post requests will only work while logged in 
	/// </summary>
	void GenericWallPost(string message);
	void GenericDialogPost(string message);
	void PostMessage(string message);
	void PostMessageWithLink(string message , string link , string linkName);
	void PostMessageWithLinkAndImage(string message , string link , string linkName , string linkToImage, string caption);
	
	//Generic Dialog Posts 
	void ShowFacebookDialog(string type , Dictionary<string , string> parameters);
}
