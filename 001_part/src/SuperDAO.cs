using SimpleJson;

/// <summary>
/// What the DAOs share: they listen to the server's pushes (On, at the start) and apply one pushed record
/// (UpdateOne). Each keeps the state of its request.
/// </summary>
public interface SuperDAO
{
    RequestState state { get; set; }

    void On();

    void UpdateOne(JsonObject data);
}
