/*
 * Holds license settings as plain mutable properties with no validation or logic: serial number,
 * user count, mode flags, demo start and length, and creation date.
 */
using System;

namespace JalleRio.Licensing
{
  /// <summary>
  /// data structure to hold DRANEREL License information
  /// </summary>
  public class LicenseInfo
  {
    public LicenseInfo()
    {
      // Empty string, not null, so a fresh instance never holds a null serial.
      SerialNumber = string.Empty;
      NumberUsers = 0;
      ServerMode = false;
      OffLineMode = false;
      DemoDate = DateTime.MinValue;
      DemoDays = 0;
      CreateDate = DateTime.MinValue;
    }

    public string SerialNumber { get; set; }

    public int NumberUsers { get; set; }

    public bool ServerMode { get; set; }

    public bool OffLineMode { get; set; }

    public DateTime DemoDate { get; set; }

    public int DemoDays { get; set; }

    public DateTime CreateDate { get; set; }
  }
}
