public delegate void ChangeEventHandler(object sender, System.EventArgs e);
