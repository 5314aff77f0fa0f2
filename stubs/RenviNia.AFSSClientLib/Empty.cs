namespace RenviNia.AFSSClientLib { }
