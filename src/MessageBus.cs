using System;
using System.Collections.Generic;
using Evvezo.Utils;

/// <summary>
/// Publish/subscribe by MessageBusType, kept across scenes.
/// </summary>
public class MessageBus : SingletonMono<MessageBus>
{
    /// <summary>
    /// True while a bus exists; TransitionController skips unsubscribing when it is false.
    /// </summary>
    public static bool isInitialize;

    private Dictionary<MessageBusType, Action<Message>> handlers = new Dictionary<MessageBusType, Action<Message>>();

    void Awake()
    {
        isInitialize = true;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        isInitialize = false;
    }

    /// <summary>
    /// Delivers the message to the handlers of its type. Without a bus nobody has subscribed,
    /// so nothing happens.
    /// </summary>
    public static void Annouce(Message message)
    {
        Action<Message> handler;
        if (IsInstanceValid() && Instance.handlers.TryGetValue(message.type, out handler) && handler != null)
        {
            handler(message);
        }
    }

    public void Subscribe(MessageBusType type, Action<Message> handler)
    {
        Action<Message> current;
        handlers.TryGetValue(type, out current);
        handlers[type] = current + handler;
    }

    public void Unsubscribe(MessageBusType type, Action<Message> handler)
    {
        Action<Message> current;
        if (handlers.TryGetValue(type, out current))
        {
            handlers[type] = current - handler;
        }
    }
}
