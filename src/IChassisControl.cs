using System;
using System.Runtime.InteropServices;

/// <summary>
/// Coclass interface of ChassisManager, default interface IChassisManager.
/// </summary>
[ComImport]
[Guid("994DAC74-48E9-11D2-8ADF-0060B067A57C")]
[CoClass(typeof(ChassisManager))]
public interface IChassisControl : IChassisManager
{
}
