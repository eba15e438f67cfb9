namespace Tanagra.Utility
{
    /// <summary>
    /// What a tally counts: the mask handed to FSTally2Command and FSTally2Thread. Hidden files are
    /// left out unless CountHidden is set.
    /// </summary>
    public class FSTally2
    {
        private bool mCountHidden;

        public FSTally2(bool countHidden)
        {
            mCountHidden = countHidden;
        }

        public bool CountHidden
        {
            get { return mCountHidden; }
        }
    }
}
