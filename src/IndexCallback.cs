// A callback that takes the index it was registered with
public delegate void IndexCallback(int index);
