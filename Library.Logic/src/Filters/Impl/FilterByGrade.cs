namespace Library.Logic.Filters.Impl
{
    public class FilterByGrade : FlagFilter, IFilterByGrade
    {
        public int? OnlyGradeEquals { get; private set; }

        public void FilterOnlyGradeEquals(int grade)
        {
            OnlyGradeEquals = grade;
            Reapply();
        }

        public void CleanFilterOnlyGrade()
        {
            OnlyGradeEquals = null;
            SetApplied(false);
        }
    }
}
