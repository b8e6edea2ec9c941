/// <summary>
/// An empty base for states, with enter, per-update and exit hooks receiving the owner.
/// </summary>
public class State<T> {
  public virtual void Enter( T obj ) {
  }

  public virtual void Execute( T obj ) {
  }

  public virtual void Exit( T obj ) {
  }
}
