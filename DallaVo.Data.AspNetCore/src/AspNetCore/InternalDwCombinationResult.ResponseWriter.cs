/*
 * Holds a combined result and writes it to the HTTP response as hand-assembled JSON. Header is
 * serialized as a whole, each retrieve or update result is converted through its adapter and
 * serialized in turn, and AdditionalData closes the object.
 */
namespace DallaVo.Data.AspNetCore
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Http;
	using System.Text.Json;

	internal class InternalDwCombinationResult
	{
		/// <summary>
		/// Both lists start empty, so the writer can iterate and serialize them without null
		/// checks.
		/// </summary>
		public InternalDwCombinationResult()
		{
			Header = new List<object>();
			Responses = new List<IDwResult>();
		}

		public IList<object> Header { get; set; }

		public IList<IDwResult> Responses { get; set; }

		public string AdditionalData { get; set; }

		public async Task WriteToResponseAsync(HttpResponse response)
		{
			await response.WriteAsync("{");
			// The keys "header" and "responses" are lower-cased from the property names.
			// "AdditionalData" further down keeps its casing.
			await response.WriteAsync($"\"{nameof(Header).ToLower()}\":{JsonSerializer.Serialize(Header)},");
			await response.WriteAsync("\"" + nameof(Responses).ToLower() + "\":[");

			for (int i = 0; i < Responses.Count; i++)
			{
				object obj = null;
				// Only retrieve and update results are converted. Any other IDwResult leaves obj
				// null and is not written.
				if (Responses[i] is DwRetrieveResult)
				{
					obj = DwRetrieveResultAdapter.ToDwRetrieveResult((DwRetrieveResult)Responses[i]);
				}
				else if (Responses[i] is DwUpdateResult)
				{
					obj = DwUpdateResultAdapter.ToDwUpdateResult((DwUpdateResult)Responses[i]);
				}

				if (obj != null)
				{
					// A comma goes before every written element after index 0. For three retrieve
					// results the array becomes [a,b,c].
					string str = i == 0 ? JsonSerializer.Serialize(obj) : "," + JsonSerializer.Serialize(obj);
					await response.WriteAsync(str);
				}
			}

			await response.WriteAsync("],");
			// A null value is written as the JSON literal null. Otherwise the string is serialized
			// as a quoted JSON string.
			string aditionData = AdditionalData == null ? "null" : JsonSerializer.Serialize(AdditionalData);
			await response.WriteAsync("\"AdditionalData\":" + aditionData);
			await response.WriteAsync("}");
		}
    }
}
