// Starts every stand-in on https://localhost (port from PORT, default 443).
using ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

BackendApp.Create(args, int.Parse(Environment.GetEnvironmentVariable("PORT") ?? "443")).Run();
