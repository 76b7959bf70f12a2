using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public class WebService : MonoBehaviour {

	public static WebService Instance;

	List<Action> _serverEventsToProcess = new List<Action>();


	private bool updating;

	void Awake()
	{
		// The last instance to wake becomes the shared one.
		Instance = this;
	}

	public void OnLoginToServer(ServerResponse serverResponse)
	{
		Debug.Log("Login: " + serverResponse.Success + " " + serverResponse.Response);
	}

	public void OnRegisterToServer(ServerResponse serverResponse)
	{
		Debug.Log("Register: " + serverResponse.Success + " " + serverResponse.Response);
	}

	public void LoginToServer(string username, string password)
	{
		string encryptedPass = EncryptionHelper.Instance.Encrypt(password);
		// Reserved characters in the encrypted value, such as + or &, are escaped so the query
		// splits correctly.
		HttpWebRequest request = WebRequest.Create("http://accounts.example/databases/digimon/login.php?username=" + EscapeQueryValue(username) + "&password=" + EscapeQueryValue(encryptedPass)) as HttpWebRequest;
		request.Credentials = new NetworkCredential(SecureData.GetUsername(), SecureData.GetPassword());
		// The callback runs on a worker thread, so the result is queued under the lock and handled
		// in Update on the main thread.
		DoWithResponse( request, (response) => {
			
			// lock to make adding events thread safe
			lock (_serverEventsToProcess)
			{
				string responseString = string.Empty;
				if(ReponseWasSuccessful(response, out responseString))
				{
					// add an event to the list to process on the main thread via Update
					_serverEventsToProcess.Add( () => {
						OnLoginToServer(new ServerResponse(true, responseString));
					} );
				}
				else
				{
					// add an event to the list to process on the main thread via Update
					_serverEventsToProcess.Add( () => {
						OnLoginToServer(new ServerResponse(false, responseString));
					} );
				}
			}
		});
	}

	public void RegisterToServer(string username, string password, string email)
	{
		string encryptedPass = EncryptionHelper.Instance.Encrypt(password);
		HttpWebRequest request = WebRequest.Create("http://accounts.example/databases/digimon/register.php?username=" + EscapeQueryValue(username) + "&password=" + EscapeQueryValue(encryptedPass) + "&email=" + EscapeQueryValue(email)) as HttpWebRequest;
		request.Credentials = new NetworkCredential(SecureData.GetUsername(), SecureData.GetPassword());
		DoWithResponse( request, (response) => {
			
			// lock to make adding events thread safe
			lock (_serverEventsToProcess)
			{
				string responseString;
				if(ReponseWasSuccessful(response, out responseString))
				{
					// add an event to the list to process on the main thread via Update
					_serverEventsToProcess.Add( () => {
						OnRegisterToServer(new ServerResponse(true, responseString));
					} );
				}
				else
				{
					// add an event to the list to process on the main thread via Update
					_serverEventsToProcess.Add( () => {
						OnRegisterToServer(new ServerResponse(false, responseString));
					} );
				}
			}
		});
	}

	static string EscapeQueryValue(string value)
	{
		// Null becomes an empty value; for example, "a b&c" becomes "a%20b%26c".
		return value == null ? string.Empty : Uri.EscapeDataString(value);
	}

	void Update()
	{
		// check if any events have been logged
		lock (_serverEventsToProcess)
		{
			// Events fire while the lock is held, so a fired event must not add to this list
			// directly, as the foreach would throw on the modified collection. Worker threads wait
			// until the batch finishes.
			if (_serverEventsToProcess.Count > 0)
			{
				// fire the events here
				foreach(Action evt in _serverEventsToProcess)
				{
					evt();
				}
				// clear the event queue
				_serverEventsToProcess.Clear();
			}
		}
	}

	void DoWithResponse(HttpWebRequest request, Action<HttpWebResponse> responseAction)
	{
		Action wrapperAction = () =>
		{
			request.BeginGetResponse(new AsyncCallback((iar) =>
			{
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)((HttpWebRequest)iar.AsyncState).EndGetResponse(iar);
				}
				catch (WebException e)
				{
					// An error status or a failed connection still reaches the caller, as a failure.
					response = e.Response as HttpWebResponse;
				}
				// e.Response is null when no response arrived; using accepts null, and the action
				// then reports failure.
				using (response)
				{
					responseAction(response);
				}
			}), request);
		};
		
		// BeginInvoke moves even starting the request off the calling thread, and EndInvoke in the
		// callback completes the asynchronous delegate call.
		wrapperAction.BeginInvoke(new AsyncCallback((iar) =>
		{
			var action = (Action)iar.AsyncState;
			action.EndInvoke(iar);
		}), wrapperAction);
	}

	bool ReponseWasSuccessful(HttpWebResponse response, out string responseString)
	{
		responseString = string.Empty;

		// Any status but 200 fails with an empty string, and an empty body also counts as failure.
		if(response == null || response.StatusCode != HttpStatusCode.OK)
		{
			return false;
		}

		StreamReader reader = new StreamReader(response.GetResponseStream());
		responseString = reader.ReadToEnd();
		if(responseString == null || responseString.Length == 0)
		{
			return false;
		}

		return true;
	}

}
