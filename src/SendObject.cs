// Hands out a value when asked (e.g. an objective's progress).
public delegate T SendObject<T>();
