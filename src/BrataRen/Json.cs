/*
 * Thin wrapper that passes objects and strings straight to Newtonsoft's JsonConvert with its
 * default settings.
 */
namespace BrataRen
{
	using UnityEngine;
	using Newtonsoft.Json;

	public static class Json
	{
		public static string Serialize( object anObject )
		{
			return JsonConvert.SerializeObject( anObject );
		}

		public static T Deserialize<T>( string jsonString )
		{
			return JsonConvert.DeserializeObject<T>( jsonString );
		}
	}
}
