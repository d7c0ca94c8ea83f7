/// <summary>
/// A MessageBus message: its type, which routes it, and a payload.
/// </summary>
public class Message
{
    public MessageBusType type;
    public object data;

    public Message(MessageBusType type, object data)
    {
        this.type = type;
        this.data = data;
    }
}
