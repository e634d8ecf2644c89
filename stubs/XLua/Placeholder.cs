namespace XLua { }
