namespace Tanagra.Utility
{
    /// <summary>
    /// What a long job tells the window that shows its progress, and how it learns that the user
    /// cancelled.
    /// </summary>
    public interface IProgressCallback
    {
        /// <summary>Starts the progress over with a new range.</summary>
        void Begin(int minimum, int maximum);

        void SetRange(int minimum, int maximum);

        void SetText(string text);

        void StepTo(int value);

        /// <summary>The job is over: the window closes.</summary>
        void End();

        /// <summary>True once the user has cancelled; the job should stop.</summary>
        bool IsAborting { get; }
    }
}
