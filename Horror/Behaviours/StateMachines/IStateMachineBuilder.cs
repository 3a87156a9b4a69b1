/*
 * Builds a machine, either in its default state or in a given starting state.
 */
namespace Horror.Behaviours.StateMachines
{
    public interface IStateMachineBuilder<TMachine, TKey>
    {
        TMachine Build();

        TMachine Build(TKey state);
    }
}
