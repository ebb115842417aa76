/*
 * Contract for limiting items to one exact grade, exposed through OnlyGradeEquals.
 */
using System;

namespace Library.Logic.Filters
{
    public interface IFilterByGrade
    {
        bool IsFilterApplied { get; }

        int? OnlyGradeEquals { get; }

        event EventHandler FilterChanged;

        void FilterOnlyGradeEquals(int grade);

        void CleanFilterOnlyGrade();
    }
}
