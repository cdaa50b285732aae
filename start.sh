#!/usr/bin/env bash
# Starts the program with every request it sends going to the site stand-in on this machine
# (started here when it is not running), under Xvfb when there is no display. Builds it first
# when it is not built.
cd "$(dirname "$0")"
port=18080
bin=QuavaZa/bin/Debug/net48
[ -f $bin/QuavaZa.exe ] || dotnet build QuavaZa.sln || exit 1
standin() { curl -s -o /dev/null -x http://127.0.0.1:$port http://stub.local/recorded; }
if ! standin; then
  python3 stubs/site/server.py $port & server=$!
  until standin; do kill -0 $server || exit 1; sleep 0.5; done
fi
# The helper programs in 插件, where an installation that has run holds them: this machine's
# ffmpeg, curl and CA bundle, and the extraction program's stand-in.
mkdir -p $bin/插件
cp /usr/bin/ffmpeg $bin/插件/ffmpeg.exe
cp /usr/bin/curl $bin/插件/curl.exe
cp /etc/ssl/certs/ca-certificates.crt $bin/插件/curl-ca-bundle.crt
cp stubs/ExtractAudio/bin/Debug/net48/ExtractAudio.exe $bin/插件/
# The stand-in serves the same files, so their MD5 settings follow them.
cat > $bin/local.config <<CONFIG
<appSettings>
  <add key="FFMPEGFileMD5" value="$(md5sum < /usr/bin/ffmpeg | cut -c1-32)" />
  <add key="CurlMd5" value="$(md5sum < /usr/bin/curl | cut -c1-32 | tr a-f A-F)" />
  <add key="CurlSSLMd5" value="$(md5sum < /etc/ssl/certs/ca-certificates.crt | cut -c1-32 | tr a-f A-F)" />
</appSettings>
CONFIG
export http_proxy=http://127.0.0.1:$port MONO_IOMAP=all ALSA_CONFIG_PATH=$PWD/stubs/Sound/asound.conf
if [ -n "$DISPLAY" ]; then exec mono $bin/QuavaZa.exe "$@"; fi
exec xvfb-run -a mono $bin/QuavaZa.exe "$@"
