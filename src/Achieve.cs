  /*
   * Data holders only: Achieve groups a list of AchieveOption entries, each carrying ids, an icon,
   * paired _K/_E name and description strings, a count value and reward fields.
   */
  using System.Collections.Generic;

  public class Achieve
  {
      public List<AchieveOption> options;
  }

  public class AchieveOption
  {
      public int _seq;
      public int _id;
      public int _groupId;
      public string _icon;
      public string _name_K;
      public string _name_E;
      public string _desc_K;
      public string _desc_E;
      public string _dataName;
      public double _countValue;
      public int _rwdId;
      public int _rwdValue;
  }
