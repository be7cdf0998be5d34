// Stand-in for the game's tracking web server, written from what MiniGame_Duel sends it; it is not
// that server. Started with --urls http://127.0.0.1:PORT, it also takes requests sent to it as a
// proxy, so the game's own addresses reach it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class TrackerServer
{
	// -- Main Functions
	public static void Main(string[] a_Args)
	{
		Build(a_Args, Console.Out).Run();
	}

	/// <summary>
	/// GET /checkconnection.php answers 200. POST /tracker.php takes the form field gamedata, a JSON
	/// object, writes it as one line to a_Output, adds each number in it (true as 1) to the running
	/// totals and answers the totals as JSON.
	/// </summary>
	public static WebApplication Build(string[] a_Args, TextWriter a_Output)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(a_Args);
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		Dictionary<string, double> totals = new Dictionary<string, double>();

		app.MapGet("/checkconnection.php", () => Results.Ok());
		app.MapPost("/tracker.php", async (HttpRequest a_Request) =>
		{
			string gameData = (await a_Request.ReadFormAsync())["gamedata"];
			lock (totals)
			{
				a_Output.WriteLine(gameData);
				a_Output.Flush();
				foreach (JsonProperty field in JsonDocument.Parse(gameData).RootElement.EnumerateObject())
				{
					if (field.Value.ValueKind == JsonValueKind.Number || field.Value.ValueKind == JsonValueKind.True)
					{
						totals[field.Name] = totals.GetValueOrDefault(field.Name) + (field.Value.ValueKind == JsonValueKind.True ? 1 : field.Value.GetDouble());
					}
				}
				return Results.Json(new Dictionary<string, double>(totals));
			}
		});
		return app;
	}
}
