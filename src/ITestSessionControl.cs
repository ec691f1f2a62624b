using System;
using System.Runtime.InteropServices;

/// <summary>
/// Coclass interface of TestSessionManager, default interface ITestSessionManager.
/// </summary>
[ComImport]
[Guid("29F32DBF-243F-11D3-AD86-0060B0EB18B4")]
[CoClass(typeof(TestSessionManager))]
public interface ITestSessionControl : ITestSessionManager
{
}
