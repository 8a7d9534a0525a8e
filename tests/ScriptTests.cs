/*
 * Tests scripts without a scene, each on a new GameObject. xUnit makes a new instance for each
 * test, so the constructor resets the engine before every test. The assembly attribute runs tests
 * one at a time because both test classes use the same static engine state.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts that need no scene, on a GameObject as the game adds them.
public class ScriptTests
{
	public ScriptTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void LightPoolerHandsOutSharesFlipsAndReleases()
	{
		LightPooler pool = new GameObject("pool").AddComponent<LightPooler>();
		pool.fogatas = new List<int>();
		pool.controllfogatas = new List<ControllParticulas>();
		// With two lights available, one frame fills fogatas with [2, 2]. Requests return index 0,
		// then 1, then 0, each lowering that entry. releasepool(-1) changes nothing, while
		// releasepool(1) makes index 1 the next answer. An empty list yields -1.
		pool.LightsDisponibles = 2;
		Engine.Frame();
		Assert.Equal(new[] { 2, 2 }, pool.fogatas);
		Assert.Equal(0, pool.requestpool());
		Assert.Equal(1, pool.requestpool());
		Assert.Equal(new[] { 1, 1 }, pool.fogatas);
		Assert.Equal(0, pool.requestpool());
		pool.releasepool(-1);
		Assert.Equal(new[] { 1, 1 }, pool.fogatas);
		pool.releasepool(1);
		Assert.Equal(1, pool.requestpool());

		pool.fogatas.Clear();
		Assert.Equal(-1, pool.requestpool());
		Assert.False(pool.directionloking);
		pool.fogatas.AddRange(new[] { 2, 2 });
		Assert.Equal(1, pool.requestpool());
	}

	[Fact]
	public async Task WebDebuggerSendsTheLineToTheServerSetting()
	{
		// Binds to port 0 to get a free port and releases it for the HttpListener. The logged line
		// must arrive as the request path within ten seconds.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Task<HttpListenerContext> request = server.GetContextAsync();
		WebDebugger.server = "127.0.0.1:" + port;
		WebDebugger.log("lift closed at 5");
		Assert.Same(request, await Task.WhenAny(request, Task.Delay(10000)));
		Assert.Equal("/lift closed at 5", System.Uri.UnescapeDataString(request.Result.Request.RawUrl));
		request.Result.Response.Close();
		server.Stop();
	}
}
