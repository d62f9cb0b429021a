using System.Collections.Generic;

public class QueryPointTransEntity
{
    public int pageInde;

    public int pageSum;

    public int pageSize;

    public int recordSum;

    public List<PointTransEntity> recordList;
}
