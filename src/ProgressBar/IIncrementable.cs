namespace ProgressBar
{
    // A bar whose value can be raised by a step.
    public interface IIncrementable
    {
        void IncrementValue(float inc);
    }
}
