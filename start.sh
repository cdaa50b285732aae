#!/usr/bin/env bash
# Starts the program with every request it sends going to the site stand-in on this machine
# (started here when it is not running), under Xvfb when there is no display.
cd "$(dirname "$0")"
port=18080
bin=004_QuavaZa/bin/Debug/net48
curl -s -o /dev/null -x http://127.0.0.1:$port http://stub.local/recorded || { python3 stubs/site/server.py $port & sleep 3; }
# The helper programs the stand-in serves are this machine's own, so their MD5 settings follow them.
cat > $bin/local.config <<CONFIG
<appSettings>
  <add key="FFMPEGFileMD5" value="$(md5sum < /usr/bin/ffmpeg | cut -c1-32)" />
  <add key="CurlMd5" value="$(md5sum < /usr/bin/curl | cut -c1-32 | tr a-f A-F)" />
  <add key="CurlSSLMd5" value="$(md5sum < /etc/ssl/certs/ca-certificates.crt | cut -c1-32 | tr a-f A-F)" />
</appSettings>
CONFIG
export http_proxy=http://127.0.0.1:$port MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then exec mono $bin/QuavaZa.exe "$@"; fi
exec xvfb-run -a mono $bin/QuavaZa.exe "$@"
