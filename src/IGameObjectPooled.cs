/// <summary>
/// Objet distribué par un GameObjectPool, qui connaît le pool auquel il revient
/// </summary>
public interface IGameObjectPooled
{
    GameObjectPool Pool { get; set; }
}
