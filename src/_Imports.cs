#pragma warning disable CA1050 // Declare types in namespaces
global using global::System;
global using global::System.Net.Http;
global using global::System.Net.Http.Json;
global using global::System.Threading.Tasks;
global using global::Microsoft.AspNetCore.Components;
global using global::Microsoft.AspNetCore.Components.Forms;
global using global::Microsoft.AspNetCore.Components.Routing;
global using global::Microsoft.AspNetCore.Components.Web;
global using global::Microsoft.AspNetCore.Components.WebAssembly.Http;
global using global::Microsoft.JSInterop;
#pragma warning restore CA1050
