/*
 * The modes the application can run in, and the contract for reading and changing the current one
 * with change notification.
 */
using Library.Domain.Models;
using System;

namespace Library.Logic.ApplicationMode
{
    public enum ApplicationModeType
    {
        Mode2D,
        Mode3D,
        MyItems,
        Moderation,
    }

    public interface IApplicationModeProvider
    {
        ApplicationModeType ApplicationMode { get; }

        event EventHandler? ApplicationModeChanged;

        void SetApplicationMode(ApplicationModeType applicationMode);
    }
}
