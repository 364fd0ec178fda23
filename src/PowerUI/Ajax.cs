using System;
using UnityEngine;
using UnityHttp;
using Nitro;

namespace PowerUI{
	/// <summary>
	/// Asynchronous HTTP helpers that report back through a Nitro DynamicMethod.
	/// </summary>
	public static class Ajax{
		
		/// <summary>
		/// Performs an HTTP GET request.
		/// </summary>
		/// <param name="url">The URL to fetch from</param>
		/// <param name="callback">The callback when it gets complete (either failed or successful). Call .Failed to determine which.</param>
		public static void Get(string url, DynamicMethod<Nitro.Void> callback){
			Get(url,callback,null);
		}
		
		/// <summary>
		/// Performs an HTTP GET request.
		/// </summary>
		/// <param name="url">The URL to fetch from</param>
		/// <param name="callback">The callback when it gets complete (either failed or successful). Call .Failed to determine which.</param>
		/// <param name="extraData">Optional extra data you provide to your callback (basically any object). This has no effect on the sending request.</param>
		public static void Get(string url, DynamicMethod<Nitro.Void> callback, object extraData){
			
			// All requests share OnAjaxDone, so the caller's callback and extraData travel
			// together in ExtraData.
			HttpRequest req=new HttpRequest(url, OnAjaxDone);
			
			req.ExtraData=new object[]{
				callback, extraData
			};
			
			req.Send();
		}
		
		/// <summary>
		/// Performs an HTTP POST request
		/// </summary>
		/// <param name="url">The URL to fetch from</param>
		/// <param name="postData">The post data - In ?get=formatted string format.</param>
		public static void Post(string url, string postData){
			// Fire and forget: OnAjaxDone skips a null callback.
			Post(url,postData,null,null);
		}
		
		/// <summary>
		/// Performs an HTTP POST request
		/// </summary>
		/// <param name="url">The URL to fetch from</param>
		/// <param name="postData">The post data - In ?get=formatted string format.</param>
		/// <param name="callback">The callback when it gets complete (either failed or successful). Call .Failed to determine which.</param>
		public static void Post(string url, string postData, DynamicMethod<Nitro.Void> callback){
			Post(url,postData,callback,null);
		}
		
		/// <summary>
		/// Performs an HTTP POST request
		/// </summary>
		/// <param name="url">The URL to fetch from</param>
		/// <param name="postData">The post data - In ?get=formatted string format.</param>
		/// <param name="callback">The callback when it gets complete (either failed or successful). Call .Failed to determine which.</param>
		/// <param name="extraData">Optional extra data you provide to your callback (basically any object). This has no effect on the sending request.</param>
		public static void Post(string url, string postData, DynamicMethod<Nitro.Void> callback, object extraData){
			
			HttpRequest req=new HttpRequest(url, OnAjaxDone);
			
			req.ExtraData=new object[]{
				callback, extraData
			};
			
			// Sent as UTF-8. A null postData makes GetBytes throw ArgumentNullException.
			req.PostData=System.Text.Encoding.UTF8.GetBytes(postData);
			
			req.Send();
		}
		
		private static void OnAjaxDone(HttpRequest request){
			
			object[] args=(object[])request.ExtraData;
			
			DynamicMethod<Nitro.Void> callback=(DynamicMethod<Nitro.Void>)args[0];
			
			// The caller's own extraData is restored before the callback runs, so the callback
			// never sees the packed pair.
			request.ExtraData=args[1];
			
			// Trigger, passing in the result.
			if(callback!=null){
				callback.Run(
					request
				);
			}
			
		}
		
	}
	
}
