/*
 * Decides whether an update should be offered by comparing the current version with the update's
 * version and its last critical version.
 */
using System;
using Library.Logic.Updater.Models;

namespace Library.Logic.Updater.Checkers
{
    public class UpdateNeededChecker : IUpdateNeededChecker
    {
        public bool CheckIsUpdateNeeded(VersionInfo current, UpdateInfo updateInfo)
        {
            if (current == null)
            {
                throw new ArgumentNullException(nameof(current));
            }

            if (updateInfo == null)
            {
                return false;
            }

            return updateInfo.LastCriticalVersion > current || updateInfo.Version > current;
        }
    }
}
