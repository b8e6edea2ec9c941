using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Parses a JSON object into a Hashtable keyed by name: nested objects are Hashtables, arrays are
/// ArrayLists, and values keep their JSON type (a string stays a string, a number is a number).
/// Hands on to Newtonsoft.Json; dates are left as strings.
/// </summary>
public static class JSON
{
	public static Hashtable ParseJSON( string json )
	{
		var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
		return ToValue( JsonConvert.DeserializeObject<JObject>( json, settings ) ) as Hashtable;
	}

	private static object ToValue( JToken token )
	{
		if ( token is JObject )
		{
			var table = new Hashtable();
			foreach ( var property in (JObject)token )
			{
				table[ property.Key ] = ToValue( property.Value );
			}
			return table;
		}
		if ( token is JArray )
		{
			var list = new ArrayList();
			foreach ( var item in (JArray)token )
			{
				list.Add( ToValue( item ) );
			}
			return list;
		}
		return token == null ? null : ( (JValue)token ).Value;
	}
}
