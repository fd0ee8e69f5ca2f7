/// <summary>
/// A FacebookManager step has succeeded.
/// </summary>
public delegate void ChangeEventHandler(object sender, System.EventArgs e);
