using System.Net;
using System.Net.Sockets;
using System.Text;
using DallaVo.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using WebAPIAmt24;
using WebAPIAmt24.Models;
using Xunit;

namespace WebAPIAmt24.Tests;

/// <summary>
/// A controller of the tests' own, joined to the program's Startup: it hands back what 003's
/// binder and formatters read and write.
/// </summary>
[Route("test/[action]")]
[ApiController]
public class ProbeController : ControllerBase
{
    [HttpPost]
    public string DwRetrieve(DwRetrieveRequest request)
    {
        var parameter = request.Content.Parameters.Single();
        return $"{request.DataObject} {parameter.Name}={parameter.Value} ({parameter.Value.GetType().Name})";
    }

    [HttpGet]
    public ActionResult<IDataStore> DataStore()
    {
        IDataStore store = new DataStore("d_ozpuffer");
        store.AddRow(new D_Ozpuffer { Ozptext = "Hecht", Ozpid = 7 });
        return Ok(store);
    }
}

/// <summary>
/// The program as Program.CreateHostBuilder builds it, on a test server; arguments are the
/// program's command line.
/// </summary>
public class OzpufferTests
{
    static Task<IHost> StartAsync(params string[] args)
    {
        return Program.CreateHostBuilder(args)
            .ConfigureWebHost(web => web.UseTestServer()
                .ConfigureServices(services => services.AddControllers().AddApplicationPart(typeof(ProbeController).Assembly)))
            .StartAsync();
    }

    [Fact]
    public async Task Load_AnswersTheTwoValues()
    {
        using var host = await StartAsync();
        var client = host.GetTestClient();

        var response = await client.GetAsync("/api/Ozpuffer/Load");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("[\"value1\",\"value2\"]", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Retrieve_UnreachableServer_Answers500WithTheDriversMessage()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var host = await StartAsync($"--ConnectionStrings:FISCHE=Server=127.0.0.1,{closedPort};Database=backend_test;User Id=backend;Password=backend;Encrypt=False;Connect Timeout=3;ConnectRetryCount=0");
        var client = host.GetTestClient();

        var response = await client.GetAsync("/api/Ozpuffer/Retrieve");

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("error occurred while establishing a connection to SQL Server", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task DataStore_IsWrittenAsTheRowsOfItsModel()
    {
        using var host = await StartAsync();
        var client = host.GetTestClient();

        var response = await client.GetAsync("/test/DataStore");

        Assert.Equal("[{\"Ozptext\":\"Hecht\",\"Ozpid\":7}]", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task DwRetrieveRequest_IsReadFromTheClientsJson()
    {
        using var host = await StartAsync();
        var client = host.GetTestClient();
        // Header; one retrieve: properties (id, parent, DataWindow), arguments (category, name,
        // type code, value); type code 3 is a long, which binds as an int.
        var json = "{\"header\":[\"1.0\",0],\"content\":{\"retrieves\":[{\"properties\":[1,\"\",\"d_ozpuffer\"],\"arguments\":[[1,\"minid\",3,5]]}]}}";

        var response = await client.PostAsync("/test/DwRetrieve", new StringContent(json, Encoding.UTF8, "application/json"));

        Assert.Equal("d_ozpuffer minid=5 (Int32)", await response.Content.ReadAsStringAsync());
    }
}
