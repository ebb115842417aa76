/*
 * Event data reporting loading progress as a current step and a maximum step; both are nullable,
 * so a handler must allow for either being missing.
 */
using System;

namespace Library.Logic.UpdateProviders
{
    public class IsLoadingStepEventArgs : EventArgs
    {
        public int? LoadingStep { get; }

        public int? LoadingMaxStep { get; }

        public IsLoadingStepEventArgs(int? loadingStep, int? loadingMaxStep)
        {
            LoadingStep = loadingStep;
            LoadingMaxStep = loadingMaxStep;
        }
    }
}
