/*
 * Stores and reads records through a Parse-style REST API. Every request targets config.url plus
 * /classes/{id} and carries the application id and REST key headers. pushData POSTs a GameData
 * body and logs the created objectId. getGameData GETs the class and replaces results with the
 * parsed reply. Errors from either path are only logged. Start publishes the component as
 * Instance, and two editor buttons send requestAtStart.
 */
using UnityEngine;
using System.Collections.Generic;
using RSG;
using Proyecto26;
using System;

namespace Lormerex.IO {
	public class RESTWrapper : MonoBehaviour {

		public static RESTWrapper Instance;
		public ServerConfig config = new ServerConfig();
		[System.Serializable]
		public class Request {
			public string id;
			public GameData content = new GameData();
		}
		public Request requestAtStart = new Request();
		public Responses results = new Responses();
		[System.Serializable]
		public class ServerConfig {
			public string url ="https://parseapi.back4app.com" ;
			public string appId = string.Empty; 
			public string restAPIkey = string.Empty;
		}
		[System.Serializable]
		public class GameData {
			public string gameid;
		}
		[System.Serializable]
		public class GameDataRes : GameData {
			public string objectId;
			public string createdAt;
			public override string ToString () {
				return objectId + "   " + createdAt + " -- " + gameid + " -- " ;
			}

		}
		[System.Serializable]
		public class Responses {
			public List<GameDataRes> results = new List<GameDataRes>();
		}
		void Start() {
			Instance = this;
		}

		[EditorButton]
		void sendRequest() {
			if (this.requestAtStart.id != string.Empty) {
				this.pushData (this.requestAtStart);
			}

		}
		[EditorButton]
		void getRequest() {
			if (this.requestAtStart.id != string.Empty) {
				this.getGameData (this.requestAtStart.id);
			}
		}

		public void pushData(Request r) {
			this.pushData (r.id, r.content);
		}

		/// <summary>
		/// Used by the GET path. pushData builds the same URL and headers itself and adds the body.
		/// </summary>
		RequestHelper getBaseRequest(string id) {
			Debug.Log ("reading statistics from " + this.config.url + "/classes/" + id);
			RequestHelper req = new RequestHelper() {
				Uri = this.config.url + "/classes/" + id
			};
			req.Headers ["Content-Type"] = "application/json";
			req.Headers ["X-Parse-Application-Id"] = this.config.appId;
			req.Headers ["X-Parse-REST-API-Key"] = this.config.restAPIkey;
			return req;
		}
		public void pushData(string id, GameData data) {
			string url = "/classes/" + id;
			Debug.Log ("pushing statistics on " + this.config.url + url);
			var req = new RequestHelper () {
				Uri = this.config.url + url,
				Body = data
			};
			req.Headers ["Content-Type"] = "application/json";
			req.Headers ["X-Parse-Application-Id"] = this.config.appId;
			req.Headers ["X-Parse-REST-API-Key"] = this.config.restAPIkey;
			// The reply is read as GameDataRes, so the server's objectId and createdAt come back
			// beside gameid.
			RestClient.Post<GameDataRes> (req)
				.Then (res => {
					this.postSuccess(res);
				})
				.Catch (err => {
					this.postFailed (err);
				});

		}

		public void getGameData(string id) {
			RequestHelper req = this.getBaseRequest (id);
			RestClient.Get (req)
				.Then (res => { 
					this.GameDataReceived(res);
				})
				.Catch (err => {
					// GET failures reuse postFailed, so they are logged under the same "rest post
					// failed" text.
					this.postFailed(err);
				});
		}

		private void GameDataReceived(ResponseHelper r) {
			Debug.Log ("rest get succeed " + r.Text);
			// Overwrites results with a new object. JsonUtility fills Responses.results from the
			// reply's top-level results array, matching each entry's keys to objectId, createdAt
			// and gameid.
			this.results =  JsonUtility.FromJson<Responses> (r.Text);

			foreach (var gameObj in this.results.results) {
				Debug.Log ("gameObj " + gameObj.ToString());
			}

		}
		private void postSuccessGeneric(ResponseHelper r) {
			Debug.Log ("rest get succeed " + r.Text );
		}
		void postSuccess(GameDataRes r) {
			Debug.Log ("rest post succeed " + r.createdAt + " " + r.objectId + " " + r.gameid) ;
		}
		void postFailed(Exception e) {
			Debug.LogError ("rest post failed " + e + " ");
		}

	}
}
