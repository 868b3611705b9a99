// Stand-in for EZ GUI's EZValueChangedDelegate: what a control calls when it is tapped or its value changes.
public delegate void EZValueChangedDelegate(IUIObject obj);
