// Stand-in for Prime31's MessageKit: observers by an int message type, with no argument or one of type T;
// a post calls the latest observer first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.MessageKit
{
	public static class MessageKit
	{
		private static readonly Dictionary<int, List<Action>> observers = new Dictionary<int, List<Action>>();

		static MessageKit()
		{
			Engine.OnReset(observers.Clear);
		}

		public static void addObserver(int messageType, Action handler)
		{
			if (!observers.TryGetValue(messageType, out List<Action> list)) observers[messageType] = list = new List<Action>();
			if (!list.Contains(handler)) list.Add(handler);
		}

		public static void removeObserver(int messageType, Action handler)
		{
			if (observers.TryGetValue(messageType, out List<Action> list)) list.Remove(handler);
		}

		public static void post(int messageType)
		{
			if (!observers.TryGetValue(messageType, out List<Action> list)) return;
			Action[] handlers = list.ToArray();
			for (int i = handlers.Length - 1; i >= 0; i--) handlers[i]();
		}
	}

	public static class MessageKit<T>
	{
		private static readonly Dictionary<int, List<Action<T>>> observers = new Dictionary<int, List<Action<T>>>();

		static MessageKit()
		{
			Engine.OnReset(observers.Clear);
		}

		public static void addObserver(int messageType, Action<T> handler)
		{
			if (!observers.TryGetValue(messageType, out List<Action<T>> list)) observers[messageType] = list = new List<Action<T>>();
			if (!list.Contains(handler)) list.Add(handler);
		}

		public static void removeObserver(int messageType, Action<T> handler)
		{
			if (observers.TryGetValue(messageType, out List<Action<T>> list)) list.Remove(handler);
		}

		public static void post(int messageType, T param)
		{
			if (!observers.TryGetValue(messageType, out List<Action<T>> list)) return;
			Action<T>[] handlers = list.ToArray();
			for (int i = handlers.Length - 1; i >= 0; i--) handlers[i](param);
		}
	}
}
