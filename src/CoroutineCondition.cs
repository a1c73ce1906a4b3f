// A yes/no question asked later (e.g. may this objective be picked now).
public delegate bool CoroutineCondition();
